/*
 * LoadApplication always returns "OK" without calling the three private methods, whose bodies are
 * empty.
 */
namespace VelneRa
{
    public class ApplicationLoad
    {
        /// <summary>
        /// Load Application
        /// </summary>
        public string LoadApplication()
        {
            string t = "OK";
            return t;
        }

        void deleteTempFiles()
        {
        }

        void DriverVerification()
        {
        }
        void LoadData()
        {
        }

    }
}
