/*
 * Stamps error messages with the local time and raises them through a static event, and appends
 * strings to a file whose path each call supplies. `setError` only notifies subscribers and never
 * touches disk. Any failure to open the file is swallowed, so `writeError` then writes nothing.
 */
using System;
using System.Text;
using System.IO;

class ErrorLog
{
    #region
    /// <summary>
    /// 错误输出事件
    /// </summary>
    /// <param name="_Error"></param>
    public delegate void ErrorHandler(String _Error);
    //错误输出事件方法
    public static event ErrorHandler NewError;
    //文件是否被创建
    static bool _IsCreated = false;

    #endregion
    #region errorLog方法
    /// <summary>
    /// 错误输出
    /// </summary>
    /// <param name="_FilePath">文件位置</param>
    /// <param name="_Error">字符串</param>
    public static void  writeError(String _FilePath, String _Error)
    {
      
        // `_IsCreated` is static and not tied to a path, so after one successful `OpenOrCreate` no
        // later call creates a file, whatever path it passes.
        if (!_IsCreated) //是否创建了文件
        {
            FileStream Res = openFile(_FilePath, FileMode.OpenOrCreate);
            if (Res != null)
            {
                _IsCreated = true;
                //关闭文件
                Res.Close();
            }
        }
       
      //打开
        FileStream _File = openFile(_FilePath, FileMode.Append);
        // A null here (file locked or path invalid) drops the message without any report.
        if (_File != null)
        {
           //写文件
          _File.Write(System.Text.Encoding.ASCII.GetBytes(_Error),0,_Error.Length);
          //关闭文件
          _File.Close();
      }
    }
    /// <summary>
    /// 输出操作
    /// </summary>
    /// <param name="_Error"></param>
    public static void  setError(String _Error)
    {
        // Null or empty text is ignored; with no subscribers the stamped line goes nowhere.
        if (_Error != null && _Error.Length > 0 )
        {
            //取得时间
            DateTime _time = DateTime.Now;
            //错误加时间
            String ErrWithTime = "[ " + _time.ToString() + " ] " + _Error + " \r\n";
            //输出错误信息
            if (NewError != null)
                NewError(ErrWithTime);
        }
    }
    //打开文件
    static FileStream openFile(string _FilePath, FileMode _OpenMode)
    {
        // Every exception from `File.Open` becomes a null return, which callers check before
        // writing.
        try
        {
            //打开文件
            return System.IO.File.Open(_FilePath, _OpenMode);
        }
        catch (Exception)
        {
        }
        return null;
    }
    //关闭文件
    static void closeFile(FileStream _File)
    {
        if (_File != null)
            //close file
            _File.Close();
    }
    #endregion
}
