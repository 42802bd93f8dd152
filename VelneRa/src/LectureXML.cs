/*
 * Reads and writes application settings kept in XML files. The DataTable loaders turn a whole file
 * into a table, and Get_Default_netpdl_Index finds the position of the active netpdl_db entry in
 * netpdl_config.xml. Most of the remaining methods read or change one child element under the
 * first Skin element of Config.xml whose first attribute is "True". The Set_ConfigFrame and
 * Get_ConfigFrame pairs move an unmanaged _CF_Config_fram_SETTINGS block to and from the Config
 * elements of a frame file. Getters fall back to fixed defaults and setters log failures through
 * LogMessage.Log, so no call order is needed between them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;


/// <summary>
/// Static helpers that read and write settings XML files. Every method loads the file again on each
/// call, so an edit made to the file while the program runs is seen on the next call.
/// </summary>
public class LectureXML
    {
        /// <summary>
        /// Public and static, so one table reference is shared by every part of the program that
        /// names it, not held per instance.
        /// </summary>
        public static System.Data.DataTable Filtre;
        /// <summary>
        /// Shared the same way as Filtre; assigning it replaces the reference that every reader
        /// sees.
        /// </summary>
        public static System.Data.DataTable trigger;

        /// <summary>
        /// Reads a whole XML file into a DataSet and returns its first table. It returns null when
        /// the file yields no tables. NomFichier is used as a full path. Read errors are not caught
        /// and reach the caller.
        /// </summary>
        public static System.Data.DataTable LectureFichierXML(string NomFichier, bool test)
        {
            System.Data.DataSet ds = null ;
            System.Data.DataTable Table ;
            System.Data.DataTable Resultat = null ; 
            // A new DataSet is built on each call, so tables from an earlier read never mix with
            // the tables from this one.
            ds = new DataSet() ;
            // ReadXml infers the schema from the data, so column names and types follow whatever
            // the file contains.
            ds.ReadXml(NomFichier);

            // ReadXml can infer more than one table when elements are nested. For
            // <Root><Row><A>1</A></Row><Row><A>2</A></Row></Root> the first table is Row, with
            // column A and two rows. Any further tables stay in the DataSet and are not returned.
            if (ds.Tables.Count >0)
            {
                // The returned table stays attached to ds, so its DataSet property points at the
                // set built in this call.
                Resultat = ds.Tables[0];
                Table = Resultat;
            }
            else
            {
                // Null rather than an empty table, so a caller must test the result before reading
                // Rows or Columns.
                Table = null;
            }

            return(Table);
        }

        /// <summary>
        /// Reads &lt;CommonApplicationData&gt;&lt;NomFichier&gt;.xml. No separator is inserted, so
        /// NomFichier must begin with "\\". For example, "\\Filters" becomes
        /// "C:\\ProgramData\\Filters.xml" on a typical machine.
        /// </summary>
        public static System.Data.DataTable LectureFichierXML(string NomFichier)
        {
            System.Data.DataSet ds = null ;
            System.Data.DataTable Table ;
            System.Data.DataTable Resultat = null ; 

            // Fresh per call, as in the overload above, so nothing from an earlier read is kept.
            ds = new DataSet() ;
            
            // Exceptions from a missing or malformed file are not caught here.
            ds.ReadXml(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)+NomFichier+".xml");

            // Index 0 is the first table that ReadXml inferred. Tables inferred from deeper
            // nesting are not returned.
            if (ds.Tables .Count >0)
            {
                Resultat = ds.Tables[0];
                Table = Resultat;
            }
            else
            {
                // The caller receives null here, and no exception marks this case.
                Table = null;
            }

            return(Table);
        }


        /// <summary>
        /// Returns the zero-based position of the first netpdl_db element whose first attribute is
        /// exactly "True". For example, with three elements where the second is active, it returns
        /// 1. If none is active, it returns the number of elements (3 in that case), which is one
        /// past the last valid index. Load errors are not caught.
        /// </summary>
        public static int  Get_Default_netpdl_Index()
        {   
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Xml.XmlDocument document;
            System.Xml.XmlNodeList list=null;
			int retour;
            enumerator = null;
            node1 = null;
            document = null;
            // The count starts at 0, so the result matches a zero-based list of the same elements
            // taken in document order.
            retour = 0;
            document = new System.Xml.XmlDocument();
            // The folder value from Module1.Get_settingsFile gets \netpdl_config.xml appended, so
            // that value is used without a trailing separator. Load is not inside a try here, so a
            // missing or malformed file throws straight to the caller, unlike the Skin getters
            // below.
            document.Load(Module1.Get_settingsFile()+"\\netpdl_config.xml");
            // GetElementsByTagName searches all descendants at any depth, not only direct children
            // of the root, and lists them in document order. A netpdl_db nested inside another
            // element therefore takes a position too.
            list = document.DocumentElement.GetElementsByTagName("netpdl_db");
            enumerator = list.GetEnumerator();
			while (enumerator.MoveNext())
			{
			    // The list holds only elements, so this cast succeeds for every item.
			    node1 = (System.Xml.XmlNode)enumerator.Current;
			    // Elements with no attributes are counted in the position but can never be
			    // selected.
			    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
			    {
			        // Returning here ends the scan, so a later active element is never reported.
			        // With the first and third elements both active, the result is 0.
			        return retour;
			    }
			    // The counter advances only past elements that did not match, so the value
			    // returned is the position of the match.
			    retour = retour + 1;
			}
            // Reached only when nothing matched. With no netpdl_db elements at all the loop never
            // runs and this returns 0.
            return retour;
        }
			

        /// <summary>
        /// Returns the name child of the first active Skin element in Config.xml. It falls back to
        /// "Blue" when the file cannot be read, when no Skin is active, or when the active Skin has
        /// no name child.
        /// </summary>
        public static string Get_SkinName()
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlNode node2;
            System.Xml.XmlDocument document;
            string text = null;
            document = null;
            System.Xml.XmlNodeList list=null;
            enumerator = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            // The load, the search and the read are all inside the try, so a missing file,
            // malformed XML or an unexpected node shape gives the default instead of an exception.
            try
            {
                // Set before the load so that every early exit path below has the same default.
                text = "Blue";
                document = new System.Xml.XmlDocument();
                // This is the same Config.xml that Get_StyleName, the Skin setters and the MAC
                // accessors use. A change made by any of those setters is seen here on the next
                // call.
                document.Load(Module1.Get_settingsFile() + "\\Config.xml");
                // Skin elements are found at any depth, not only as children of the root, and are
                // visited in document order.
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                // Skin elements are checked in document order, and the first active one that has a
                // name child wins. An active Skin without that child does not stop the search.
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    // The active flag is the first attribute and must be exactly "True"
                    // (case-sensitive), the same rule used by every method in this class.
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        // ChildNodes holds only direct children, so a name element nested deeper
                        // inside the Skin is not found. Text and comment nodes are also in this
                        // list, but their LocalName starts with "#", so they never match.
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // LocalName drops any namespace prefix, so a child written as p:name
                            // also matches. The compare is ordinal and case-sensitive, so Name or
                            // NAME does not match.
                            if (node2.LocalName.ToString().Equals("name"))
                            {
                                text = node2.InnerText;
                                // InnerText is returned as stored. An empty name element gives an
                                // empty string, not the default.
                                return text;
                            }
                        }
                    }
                }
            }
            catch(System.Exception)
            { 
            // Any exception ends here with the default and is not logged, unlike the setters,
            // which pass the message to LogMessage.Log.
            return "Blue"; }
            // Reached when no active Skin has a name child, which includes a file with no Skin
            // elements at all. The literal is returned because text still holds Blue on this path:
            // it changes only right before a return.
            return "Blue";
        }
        /// <summary>
        /// Same lookup as Get_SkinName, but reads the style child and falls back to "Office2007".
        /// </summary>
        public static string Get_StyleName()
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlNode node2;
            System.Xml.XmlDocument document;
            string text = null;
            document = null;
            System.Xml.XmlNodeList list=null;
            enumerator = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                // The default is set first, as in Get_SkinName. Every exit path that does not find
                // the element returns this same literal.
                text = "Office2007";
                document = new System.Xml.XmlDocument();
                document.Load(Module1.Get_settingsFile().ToString() + "\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                // The search for style runs independently of the search for name. If the first
                // active Skin has a name child but no style child, the style comes from a later
                // active Skin, so the two getters can read from different Skin elements.
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Matched by LocalName, ordinal and case-sensitive, so a child named
                            // Style with a capital S is skipped.
                            if (node2.LocalName.ToString().Equals("style"))
                            {
                                text = node2.InnerText;
                                return text;
                            }
                        }
                    }
                }
            }
            catch(System.Exception)
            { 
            // Failures give the default without anything being logged, as in Get_SkinName.
            return "Office2007"; }
            return "Office2007";
        }
        /// <summary>
        /// Writes newname into the name child of the first active Skin, then saves Config.xml. If
        /// no active Skin has a name child, nothing is saved and nothing is logged.
        /// </summary>
        public static void Set_SkinName(string newname)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document=null;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list=null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                document = new System.Xml.XmlDocument();
                // Load is inside the try, so a missing or locked Config.xml is logged in the catch
                // below and the method returns without writing anything.
                document.Load(Module1.Get_settingsFile() + "\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    // This active test is the same one Get_SkinName uses, so the element changed
                    // here is the one Get_SkinName returns on its next call.
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Only a direct child named exactly name is changed. If the first
                            // active Skin has no such child, the search moves on to later active
                            // Skins, the same way the getter does.
                            if (node2.LocalName.ToString().Equals("name"))
                            {
                                // Only the first match is changed. The return below prevents any
                                // later active Skin from being updated.
                                node2.InnerText = newname;
                                // Save rewrites the whole file from the tree loaded above, so any
                                // change made to Config.xml on disk between that Load and this
                                // Save is overwritten.
                                document.Save(Module1.Get_settingsFile() + "\\Config.xml");
                                return;
                            }
                        }
                    }
                }
            }
            catch(System.Exception exception)
            { 
            // Only the message text goes to LogMessage.Log. The exception type and stack are not
            // kept, and the caller sees a normal return.
            LogMessage.Log(exception.Message.ToString());
            node2 = null;  }
            node2 = null;
        }
        /// <summary>
        /// Same as Set_SkinName, but for the style child.
        /// </summary>
        public static void Set_StyleName(string newname)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document=null;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list=null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                document = new System.Xml.XmlDocument();
                // Uses the same Config.xml and the same active-Skin search as Set_SkinName; only
                // the child name differs.
                document.Load(Module1.Get_settingsFile() + "\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Case-sensitive match on style by LocalName. If no active Skin has
                            // this child, the file is not saved and nothing is logged, because no
                            // exception is raised.
                            if (node2.LocalName.ToString().Equals("style"))
                            {
                                // Setting InnerText replaces everything inside the element,
                                // including any child elements it held, with a single text node.
                                node2.InnerText = newname;
                                // The save follows the edit at once, so the in-memory change and
                                // the file on disk never differ once this method returns normally.
                                document.Save(Module1.Get_settingsFile() + "\\Config.xml");
                                return;
                            }
                        }
                    }
                }
            }
            catch(System.Exception exception)
            { 
            // Logged and swallowed, as in Set_SkinName, so the caller cannot tell a failed write
            // from a successful one.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }


        /// <summary>
        /// Stores the value as its decimal text in SYNC_FRAME_CYCLES under the first active Skin of
        /// Config.xml. It does nothing if that element is absent.
        /// </summary>
        public static void Set_SYNC_FRAME_CYCLES(int SYNC_FRAME_CY)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list;
            string text = null;
            document = null;
            list = null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                 
                 // The value is converted before the file is loaded, so this step cannot fail for
                 // any int. Negative values are written with a leading "-".
                 text = SYNC_FRAME_CY.ToString();
                 document = new System.Xml.XmlDocument();
                 // The target is Config.xml under its Skin elements. This is not the
                 // ConfigFrame.xml file that the parameterless Get_ConfigFrame reads, so that
                 // method does not see this value.
                 document.Load(Module1.Get_settingsFile()+"\\Config.xml");
                 // The element is sought under a Skin, not under a Config element as in
                 // Set_ConfigFrame.
                 list = document.DocumentElement.GetElementsByTagName("Skin");
                 enumerator2 = list.GetEnumerator();
                 while (enumerator2.MoveNext())
                 {
                     node1 = (System.Xml.XmlNode)enumerator2.Current;
                     if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                     {
                         enumerator = node1.ChildNodes.GetEnumerator();
                         while (enumerator.MoveNext())
                         {
                             node2 = (System.Xml.XmlNode)enumerator.Current;
                             // Exact, case-sensitive name match. A child spelled differently is
                             // ignored, and then the file is not saved.
                             if (node2.LocalName.ToString().Equals("SYNC_FRAME_CYCLES"))
                             {
                                 // For example, 60 becomes the text 60, replacing whatever the
                                 // element held before.
                                 node2.InnerText = text;
                                 document.Save(Module1.Get_settingsFile()+"\\Config.xml");
                                 return;
                             }
                         }
                     }
                 }
            }
            catch(System.Exception exception)
            { 
            // A failure to load or save is logged, and the method returns normally.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }
        
        /// <summary>
        /// Stores the flag in RST_SYS under the first active Skin of Config.xml.
        /// </summary>
        public static void Set_RST_SYS(bool RST_SY)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list;
            string text = null;
            document = null;
            list = null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                
                // Convert.ToInt32 maps true to 1 and false to 0, so the file holds "1" or "0", the
                // same form Set_ConfigFrame writes for its byte fields.
                int num=(Convert.ToInt32(RST_SY));
                // num is only ever 0 or 1, so the stored text is always a single digit.
                text = num.ToString();
                document = new System.Xml.XmlDocument();
                // This is the same Config.xml and Skin search used by the other setters, so this
                // flag sits beside WIDTH, HEIGHT and the MAC values.
                document.Load(Module1.Get_settingsFile()+"\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Only RST_SYS is written here. RST_STAT and RST_SALSA have their own
                            // setters, and each of them loads and saves the file again.
                            if (node2.LocalName.ToString().Equals("RST_SYS"))
                            {
                                node2.InnerText = text;
                                // One save per call, so setting the three RST flags one after
                                // another writes Config.xml three times.
                                document.Save(Module1.Get_settingsFile()+"\\Config.xml");
                                return;
                            }
                        }
                    }
                }

            }
            catch(System.Exception exception)
            { 
            // Logged and swallowed, so the caller gets no signal that the flag was not stored.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }
        /// <summary>
        /// Stores the flag as "1" or "0" in RST_STAT under the first active Skin.
        /// </summary>
        public static void Set_RST_STAT(bool RST_STA)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list;
            string text = null;
            document = null;
            list = null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                
                // Same mapping as Set_RST_SYS: true gives 1 and false gives 0.
                int num=(Convert.ToInt32(RST_STA));
                text = num.ToString();
                document = new System.Xml.XmlDocument();
                // The file is loaded only after the conversion, so the conversion step never
                // leaves a partly read document behind.
                document.Load(Module1.Get_settingsFile()+"\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Case-sensitive match on RST_STAT. If the element is absent, nothing
                            // is saved and nothing is logged.
                            if (node2.LocalName.ToString().Equals("RST_STAT"))
                            {
                                node2.InnerText = text;
                                // Save writes the whole tree, so every other element in Config.xml
                                // is written back as it was loaded.
                                document.Save(Module1.Get_settingsFile()+"\\Config.xml");
                                return;
                            }
                        }
                    }
                }

            }
            catch(System.Exception exception)
            { 
            // Only the exception message is kept, through LogMessage.Log.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }
        /// <summary>
        /// Stores the flag as "1" or "0" in RST_SALSA under the first active Skin.
        /// </summary>
        public static void Set_RST_SALSA(bool RST_SAL)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list;
            string text = null;
            document = null;
            list = null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                 
                 // true becomes 1 and false becomes 0. Get_ConfigFrame accepts this numeric form
                 // for its RST fields.
                 int num=(Convert.ToInt32(RST_SAL));
                 text = num.ToString();
                 document = new System.Xml.XmlDocument();
                 document.Load(Module1.Get_settingsFile()+"\\Config.xml");
                 list = document.DocumentElement.GetElementsByTagName("Skin");
                 enumerator2 = list.GetEnumerator();
                 while (enumerator2.MoveNext())
                 {
                     node1 = (System.Xml.XmlNode)enumerator2.Current;
                     if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                     {
                         enumerator = node1.ChildNodes.GetEnumerator();
                         while (enumerator.MoveNext())
                         {
                             node2 = (System.Xml.XmlNode)enumerator.Current;
                             // Case-sensitive match on RST_SALSA among the direct children of the
                             // Skin.
                             if (node2.LocalName.ToString().Equals("RST_SALSA"))
                             {
                                 node2.InnerText = text;
                                 // The file is written once and the method returns at once, so
                                 // only the element under the first matching active Skin changes.
                                 document.Save(Module1.Get_settingsFile()+"\\Config.xml");
                                 return;
                             }
                         }
                     }
                 }       
            }
            catch(System.Exception exception)
            { 
            // Logged and swallowed, as in the other setters.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }

        /// <summary>
        /// Stores the width as decimal text in WIDTH under the first active Skin. No range check is
        /// applied, so zero and negative values are written as given.
        /// </summary>
        public static void Set_WIDTH(int Wid)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list;
            string text = null;
            document = null;
            list = null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                 // For 1920 the element text becomes 1920. The conversion is done before the file
                 // is touched.
                 text = Wid.ToString();
                 document = new System.Xml.XmlDocument();

                 // Config.xml in the settings folder. A load failure goes to the catch below and
                 // the file is left as it was.
                 document.Load(Module1.Get_settingsFile()+"\\Config.xml");
                
                 list = document.DocumentElement.GetElementsByTagName("Skin");
                 enumerator2 = list.GetEnumerator();
                 while (enumerator2.MoveNext())
                 {
                     node1 = (System.Xml.XmlNode)enumerator2.Current;
                     if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                     {
                         enumerator = node1.ChildNodes.GetEnumerator();
                         while (enumerator.MoveNext())
                         {
                             node2 = (System.Xml.XmlNode)enumerator.Current;
                             // WIDTH is matched exactly in upper case, so a child named Width is
                             // skipped and nothing is saved.
                             if (node2.LocalName.ToString().Equals("WIDTH"))
                             {
                                 node2.InnerText = text;
                                 // Save rewrites the whole file from the tree loaded above.
                                 document.Save(Module1.Get_settingsFile()+"\\Config.xml");
                                 return;
                             }
                         }
                     }
                 }
            }
            catch(System.Exception exception)
            { 
            // Logged and swallowed, so a failed save looks like success to the caller.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }
       
        /// <summary>
        /// Stores the height as decimal text in HEIGHT under the first active Skin. No range check
        /// is applied.
        /// </summary>
        public static void Set_HEIGHT(int Heig)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list;
            string text = null;
            document = null;
            list = null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                
                // For 1080 the stored text is 1080. A negative value keeps its sign.
                text = Heig.ToString();
                document = new System.Xml.XmlDocument();
                // Same file and same Skin search as Set_WIDTH, so setting both width and height
                // loads and saves Config.xml twice.
                document.Load(Module1.Get_settingsFile()+"\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Case-sensitive match on HEIGHT among the direct children of the
                            // Skin.
                            if (node2.LocalName.ToString().Equals("HEIGHT"))
                            {
                                node2.InnerText = text;
                                // The save happens only after a match, so a file without this
                                // element is left unchanged.
                                document.Save(Module1.Get_settingsFile()+"\\Config.xml");
                                return;
                            }
                        }
                    }
                }
            }
            catch(System.Exception exception)
            { 
            // Logged and swallowed.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }

        /// <summary>
        /// Copies a block of unmanaged settings into the active Config elements of the file given
        /// by ConfigFile, and writes the path exactly as passed. ConfigSetting must stay valid for
        /// the whole call. The RST_* bytes are written as numbers and the unsigned fields as ints.
        /// </summary>
        public static unsafe void Set_ConfigFrame(_CF_Config_fram_SETTINGS* ConfigSetting, string ConfigFile)
        {

            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document=null;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list=null;
            enumerator2 = null;
            node2 = null;
            enumerator = null;
            node1 = null;
            try
            {
                
                document = new System.Xml.XmlDocument();
				// ConfigFile is passed to Load and to every Save as given, so a relative path
				// resolves against the process's current directory at each of those calls.
				document.Load(ConfigFile);
                // Config elements are found at any depth and visited in document order.
                list = document.DocumentElement.GetElementsByTagName("Config");
                enumerator2 = list.GetEnumerator();
                // There is no return inside this loop, so every Config element whose first
                // attribute is "True" is updated, not only the first one.
                while (enumerator2.MoveNext())
                {
                    // Here node2 is the Config element and node1 is its child, the reverse of how
                    // the Skin methods use these names.
                    node2 = (System.Xml.XmlNode)enumerator2.Current;
                    // Only the first attribute counts, and the match on "True" is case-sensitive.
                    // An element whose flag is "true", or is not its first attribute, is skipped.
                    if (((node2.Attributes.Count > 0) && node2.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        // Direct children only. Nested elements and text nodes fall through every
                        // name test below.
                        enumerator = node2.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node1 = (System.Xml.XmlNode)enumerator.Current;
                            // The tests are separate ifs, not else-ifs, so each child is compared
                            // against every name. At most one name can match, because the names
                            // all differ.
                            if (node1.LocalName.ToString().Equals("SYNC_FRAME_CYCLES"))
                            {
                                int ConfigSetting_SYNC_FRAME_CYCLES;
                                // Each field is read through the pointer when its element is
                                // reached, so the block must not be changed by other code while
                                // this call runs.
                                ConfigSetting_SYNC_FRAME_CYCLES = ConfigSetting->SYNC_FRAME_CYCLES;
                                node1.InnerText = ConfigSetting_SYNC_FRAME_CYCLES.ToString();
                                 // The file is saved once for each matched child, so a Config
                                 // element with N known children is written N times in one call.
                                 // If a save fails partway, the catch block leaves the file
                                 // holding the values written up to that point.
                                 document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("RST_SYS"))
                            {
                                byte ConfigSetting_RST_SYS;
                                // The byte is written as its decimal value, for example 1
                                // becomes "1", and not as "True" or "False".
                                ConfigSetting_RST_SYS=ConfigSetting->RST_SYS;
                                node1.InnerText = ConfigSetting_RST_SYS.ToString();
                                document.Save(ConfigFile);
                            }
                            // RST_STAT is stored as its raw byte value, so a byte of 2 is written
                            // as 2. Get_ConfigFrame reads any nonzero value back as 1.
                            if (node1.LocalName.ToString().Equals("RST_STAT"))
                            {
                                byte ConfigSetting_RST_STAT;
                                ConfigSetting_RST_STAT = ConfigSetting->RST_STAT;
                                node1.InnerText = ConfigSetting_RST_STAT.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("RST_SALSA"))
                            {
                                byte ConfigSetting_RST_SALSA;
                                ConfigSetting_RST_SALSA = ConfigSetting->RST_SALSA;
                                node1.InnerText = ConfigSetting_RST_SALSA.ToString();
                                    document.Save(ConfigFile);
                                
                            }
                            // WIDTH and HEIGHT are written as signed ints, so -1 stays -1 in the
                            // file.
                            if (node1.LocalName.ToString().Equals("WIDTH"))
                            {
                                int ConfigSetting_WIDTH;
                                ConfigSetting_WIDTH = ConfigSetting->WIDTH;
                                node1.InnerText = ConfigSetting_WIDTH.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("HEIGHT"))
                            {
                                int ConfigSetting_HEIGHT;
                                ConfigSetting_HEIGHT = ConfigSetting->HEIGHT;
                                node1.InnerText = ConfigSetting_HEIGHT.ToString();
                                document.Save(ConfigFile);
                            }
                            // The three CLK fields are assigned to int without a cast and stored
                            // as signed decimal text.
                            if (node1.LocalName.ToString().Equals("CLK_SRC"))
                            {
                                int ConfigSetting_CLK_SRC;
                                ConfigSetting_CLK_SRC = ConfigSetting->CLK_SRC;
                                node1.InnerText = ConfigSetting_CLK_SRC.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("CLK_M"))
                            {
                                int ConfigSetting_CLK_M;
                                ConfigSetting_CLK_M = ConfigSetting->CLK_M;
                                node1.InnerText = ConfigSetting_CLK_M.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("CLK_D"))
                            {
                                int ConfigSetting_CLK_D;
                                ConfigSetting_CLK_D = ConfigSetting->CLK_D;
                                node1.InnerText = ConfigSetting_CLK_D.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("H_FP"))
                            {
                                int ConfigSetting_H_FP;
                                // The cast to int is unchecked by default in C#, so a value above
                                // 2147483647 wraps to a negative number: 3000000000 is stored as
                                // -1294967296. Get_ConfigFrame casts the parsed long back to uint,
                                // which restores 3000000000.
                                ConfigSetting_H_FP = (int)ConfigSetting->H_FP;
                                node1.InnerText = ConfigSetting_H_FP.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("H_PW"))
                            {
                                int ConfigSetting_H_PW;
                                // Same int cast as H_FP, with the same wrap for large values.
                                ConfigSetting_H_PW = (int)ConfigSetting->H_PW;
                                node1.InnerText = ConfigSetting_H_PW.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("H_BP"))
                            {
                                int ConfigSetting_H_BP;
                                // Same int cast and wrap as H_FP.
                                ConfigSetting_H_BP = (int)ConfigSetting->H_BP;
                                node1.InnerText = ConfigSetting_H_BP.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("V_FP"))
                            {
                                int ConfigSetting_V_FP;
                                // The vertical fields follow the same conversion as the horizontal
                                // ones.
                                ConfigSetting_V_FP = (int)ConfigSetting->V_FP;
                                node1.InnerText = ConfigSetting_V_FP.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("V_PW"))
                            {
                                int ConfigSetting_V_PW;
                                // Same int cast as the other V_ fields.
                                ConfigSetting_V_PW = (int)ConfigSetting->V_PW;
                                node1.InnerText = ConfigSetting_V_PW.ToString();
                                document.Save(ConfigFile);
                            }

                            if (node1.LocalName.ToString().Equals("V_BP"))
                            {
                                int ConfigSetting_V_BP;
                                // Same int cast as the other V_ fields.
                                ConfigSetting_V_BP = (int)ConfigSetting->V_BP;
                                node1.InnerText = ConfigSetting_V_BP.ToString();
                                document.Save(ConfigFile);
                            }

                            if (node1.LocalName.ToString().Equals("USER0"))
                            {
                                int ConfigSetting_USER0;
                                // USER0 and USER1 go through the same int cast, so they make the
                                // same round trip through Get_ConfigFrame as the H_ and V_ fields.
                                ConfigSetting_USER0 = (int)ConfigSetting->USER0;
                                node1.InnerText = ConfigSetting_USER0.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("USER1"))
                            {
                                int ConfigSetting_USER1;
                                // Same conversion as USER0.
                                ConfigSetting_USER1 = (int)ConfigSetting->USER1;
                                node1.InnerText = ConfigSetting_USER1.ToString();
                                document.Save(ConfigFile);
                            }
                            if (node1.LocalName.ToString().Equals("ConvertFile"))
                            {
                                byte ConfigSetting_ConvertFile;
                                // ConvertFile takes RST_SYS, so these two elements receive the
                                // same value.
                                ConfigSetting_ConvertFile = ConfigSetting->RST_SYS;
                                // Stored as decimal text, like RST_SYS. Get_ConfigFrame has no
                                // ConvertFile case, so this value is not read back into the
                                // struct.
                                node1.InnerText = ConfigSetting_ConvertFile.ToString();
                                document.Save(ConfigFile);
                            }
                        }
                    }
                }
            }
            catch(System.Exception exception)
            {
                // The exception is logged and the method returns normally, so callers get no
                // signal that the write failed.
                LogMessage.Log(exception.Message.ToString());
                node1 = null;                    
            }
            node1 = null;

        }
        /// <summary>
        /// Same mapping as the overload above, but the file is always ConfigFrame.xml in the
        /// settings folder. The same lifetime rule applies: valid for the whole call.
        /// </summary>
        public static unsafe void Set_ConfigFrame(_CF_Config_fram_SETTINGS* ConfigSetting)
        {

            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document = null;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list = null;
            enumerator2 = null;
            node2 = null;
            enumerator = null;
            node1 = null;
            try
            {
                document = new System.Xml.XmlDocument();
                // Each save below rebuilds this same path by calling Module1.Get_settingsFile
                // again, rather than reusing this string.
                document.Load(Module1.Get_settingsFile() + "\\ConfigFrame.xml");
                // Only Config elements are touched. Any Skin elements in the same file are left as
                // they were loaded.
                list = document.DocumentElement.GetElementsByTagName("Config");
                enumerator2 = list.GetEnumerator();
                // As above, every active Config element is updated and the file is saved once per
                // matched child.
                while (enumerator2.MoveNext())
                {
                    node2 = (System.Xml.XmlNode)enumerator2.Current;
                    // The same first-attribute test as every other method here.
                    if (((node2.Attributes.Count > 0) && node2.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node2.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node1 = (System.Xml.XmlNode)enumerator.Current;
                            if (node1.LocalName.ToString().Equals("SYNC_FRAME_CYCLES"))
                            {
                                int ConfigSetting_SYNC_FRAME_CYCLES;
                                // The fields mirror the first overload and must be kept in
                                // step with it.
                                ConfigSetting_SYNC_FRAME_CYCLES = ConfigSetting->SYNC_FRAME_CYCLES;
                                node1.InnerText = ConfigSetting_SYNC_FRAME_CYCLES.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            // The field order and conversions match the overload above: raw bytes
                            // for the RST fields, and int casts for the H_, V_ and USER fields.
                            if (node1.LocalName.ToString().Equals("RST_SYS"))
                            {
                                byte ConfigSetting_RST_SYS;
                                ConfigSetting_RST_SYS = ConfigSetting->RST_SYS;
                                node1.InnerText = ConfigSetting_RST_SYS.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("RST_STAT"))
                            {
                                byte ConfigSetting_RST_STAT;
                                ConfigSetting_RST_STAT = ConfigSetting->RST_STAT;
                                node1.InnerText = ConfigSetting_RST_STAT.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("RST_SALSA"))
                            {
                                byte ConfigSetting_RST_SALSA;
                                ConfigSetting_RST_SALSA = ConfigSetting->RST_SALSA;
                                node1.InnerText = ConfigSetting_RST_SALSA.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");

                            }
                            // Signed int text, as in the first overload.
                            if (node1.LocalName.ToString().Equals("WIDTH"))
                            {
                                int ConfigSetting_WIDTH;
                                ConfigSetting_WIDTH = ConfigSetting->WIDTH;
                                node1.InnerText = ConfigSetting_WIDTH.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("HEIGHT"))
                            {
                                int ConfigSetting_HEIGHT;
                                ConfigSetting_HEIGHT = ConfigSetting->HEIGHT;
                                node1.InnerText = ConfigSetting_HEIGHT.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            // The CLK fields are stored without a cast, as signed decimal text.
                            if (node1.LocalName.ToString().Equals("CLK_SRC"))
                            {
                                int ConfigSetting_CLK_SRC;
                                ConfigSetting_CLK_SRC = ConfigSetting->CLK_SRC;
                                node1.InnerText = ConfigSetting_CLK_SRC.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("CLK_M"))
                            {
                                int ConfigSetting_CLK_M;
                                ConfigSetting_CLK_M = ConfigSetting->CLK_M;
                                node1.InnerText = ConfigSetting_CLK_M.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("CLK_D"))
                            {
                                int ConfigSetting_CLK_D;
                                ConfigSetting_CLK_D = ConfigSetting->CLK_D;
                                node1.InnerText = ConfigSetting_CLK_D.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("H_FP"))
                            {
                                int ConfigSetting_H_FP;
                                // The int cast wraps large unsigned values here too, and the uint
                                // cast in Get_ConfigFrame undoes it.
                                ConfigSetting_H_FP = (int)ConfigSetting->H_FP;
                                node1.InnerText = ConfigSetting_H_FP.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("H_PW"))
                            {
                                int ConfigSetting_H_PW;
                                ConfigSetting_H_PW = (int)ConfigSetting->H_PW;
                                node1.InnerText = ConfigSetting_H_PW.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("H_BP"))
                            {
                                int ConfigSetting_H_BP;
                                ConfigSetting_H_BP = (int)ConfigSetting->H_BP;
                                node1.InnerText = ConfigSetting_H_BP.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            // Same conversion for the vertical fields.
                            if (node1.LocalName.ToString().Equals("V_FP"))
                            {
                                int ConfigSetting_V_FP;
                                ConfigSetting_V_FP = (int)ConfigSetting->V_FP;
                                node1.InnerText = ConfigSetting_V_FP.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("V_PW"))
                            {
                                int ConfigSetting_V_PW;
                                ConfigSetting_V_PW = (int)ConfigSetting->V_PW;
                                node1.InnerText = ConfigSetting_V_PW.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }

                            if (node1.LocalName.ToString().Equals("V_BP"))
                            {
                                int ConfigSetting_V_BP;
                                ConfigSetting_V_BP = (int)ConfigSetting->V_BP;
                                node1.InnerText = ConfigSetting_V_BP.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }

                            // Same int cast for the USER fields.
                            if (node1.LocalName.ToString().Equals("USER0"))
                            {
                                int ConfigSetting_USER0;
                                ConfigSetting_USER0 = (int)ConfigSetting->USER0;
                                node1.InnerText = ConfigSetting_USER0.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("USER1"))
                            {
                                int ConfigSetting_USER1;
                                ConfigSetting_USER1 = (int)ConfigSetting->USER1;
                                node1.InnerText = ConfigSetting_USER1.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                            if (node1.LocalName.ToString().Equals("ConvertFile"))
                            {
                                byte ConfigSetting_ConvertFile;
                                // ConvertFile takes RST_SYS, as in the first overload.
                                ConfigSetting_ConvertFile = ConfigSetting->RST_SYS;
                                // Stored as decimal text, and not read back by Get_ConfigFrame.
                                node1.InnerText = ConfigSetting_ConvertFile.ToString();
                                document.Save(Module1.Get_settingsFile()+"\\ConfigFrame.xml");
                            }
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Logged and swallowed. Elements saved before the failure keep their new values on
                // disk, because each match was saved as it was found.
                LogMessage.Log(exception.Message.ToString());
                node1 = null;
            }
            node1 = null;

        }
        /// <summary>
        /// Returns the MACs child text of the first active Skin, or "01:01:01:01:01:01" on any read
        /// failure or when the element is missing. The stored text is returned without any format
        /// check.
        /// </summary>
        public static string Get_MACs()
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlNode node2;
            System.Xml.XmlDocument document;
            string text = null;
            document = null;
            System.Xml.XmlNodeList list=null;
            enumerator = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                // The same literal is returned from all three exit paths, so any change to it must
                // be made in each place.
                text = "01:01:01:01:01:01";
                document = new System.Xml.XmlDocument();
                // Config.xml, searched through its Skin elements in the same way as the skin
                // getters.
                document.Load(Module1.Get_settingsFile() + "\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Case-sensitive match, so MACS or macs is not found and the default
                            // is returned.
                            if (node2.LocalName.ToString().Equals("MACs"))
                            {
                                // InnerText is returned as stored, including any surrounding
                                // whitespace, because nothing is trimmed here, unlike
                                // Get_ConfigFrame.
                                text = node2.InnerText;
                                return text;
                            }
                        }
                    }
                }
            }
            catch(System.Exception)
            { 
            // Any failure gives this default without anything being logged.
            return "01:01:01:01:01:01"; 
			}
            return "01:01:01:01:01:01";
        }

        /// <summary>
        /// Stores newname verbatim in MACs. The text is not validated, so whatever is passed is
        /// what Get_MACs will later return.
        /// </summary>
        public static void Set_MACs(string newname)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document=null;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list=null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                document = new System.Xml.XmlDocument();
                // Same Config.xml that Get_MACs reads, so the next Get_MACs call sees this change.
                document.Load(Module1.Get_settingsFile() + "\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Only the MACs child under the first active Skin that has one is
                            // changed.
                            if (node2.LocalName.ToString().Equals("MACs"))
                            {
                                // Characters such as < and & are escaped when the file is saved
                                // and restored when it is loaded.
                                node2.InnerText = newname;
                                // Save rewrites the whole file from the tree loaded above.
                                document.Save(Module1.Get_settingsFile() + "\\Config.xml");
                                return;
                            }
                        }
                    }
                }
            }
            catch(System.Exception exception)
            { 
            // Logged and swallowed.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }

        /// <summary>
        /// Returns the MACd child text of the first active Skin, falling back to the broadcast form
        /// "FF:FF:FF:FF:FF:FF" when it cannot be read.
        /// </summary>
        public static string Get_MACd()
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlNode node2;
            System.Xml.XmlDocument document;
            string text = null;
            document = null;
            System.Xml.XmlNodeList list=null;
            enumerator = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                // Kept identical to the two returns below.
                text = "FF:FF:FF:FF:FF:FF";
                document = new System.Xml.XmlDocument();
                // Same file and the same active-Skin search as Get_MACs.
                document.Load(Module1.Get_settingsFile() + "\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // MACd is searched separately from MACs, so the two values can come
                            // from different active Skins when the first active one lacks one of
                            // them.
                            if (node2.LocalName.ToString().Equals("MACd"))
                            {
                                text = node2.InnerText;
                                // Returned untrimmed, as stored.
                                return text;
                            }
                        }
                    }
                }
            }
            catch(System.Exception)
            { 
            // Any failure gives the default without anything being logged.
            return "FF:FF:FF:FF:FF:FF"; }
            return "FF:FF:FF:FF:FF:FF";
        }

        /// <summary>
        /// Stores newname verbatim in MACd under the first active Skin. It does nothing if the
        /// element is absent.
        /// </summary>
        public static void Set_MACd(string newname)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document=null;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list=null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                document = new System.Xml.XmlDocument();
                // Same Config.xml that Get_MACd reads.
                document.Load(Module1.Get_settingsFile() + "\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Case-sensitive match on MACd. A missing element means no save and no
                            // log.
                            if (node2.LocalName.ToString().Equals("MACd"))
                            {
                                node2.InnerText = newname;
                                // Save writes the whole tree, so other elements are written back
                                // as they were loaded.
                                document.Save(Module1.Get_settingsFile() + "\\Config.xml");
                                return;
                            }
                        }
                    }
                }
            }
            catch(System.Exception exception)
            { 
            // Logged and swallowed.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }



        /// <summary>
        /// Stores the flag as "1" or "0" in ConvertFile under the first active Skin of Config.xml.
        /// This is a different file from the one Set_ConfigFrame writes to.
        /// </summary>
        public static void Set_ConvertFile(Boolean ConvertFile)
        {
            System.Collections.IEnumerator enumerator;
            System.Xml.XmlNode node1;
            System.Collections.IEnumerator enumerator2;
            System.Xml.XmlDocument document;
            System.Xml.XmlNode node2;
            System.Xml.XmlNodeList list;
            string text = null;
            document = null;
            list = null;
            enumerator2 = null;
            node1 = null;
            enumerator = null;
            node2 = null;
            try
            {
                // true is written as 1 and false as 0.
                int num=(Convert.ToInt32(ConvertFile));
                text = num.ToString();
                document = new System.Xml.XmlDocument();
                // Config.xml under a Skin, not the Config elements of ConfigFrame.xml.
                document.Load(Module1.Get_settingsFile()+"\\Config.xml");
                list = document.DocumentElement.GetElementsByTagName("Skin");
                enumerator2 = list.GetEnumerator();
                while (enumerator2.MoveNext())
                {
                    node1 = (System.Xml.XmlNode)enumerator2.Current;
                    if (((node1.Attributes.Count > 0) && node1.Attributes.Item(0).Value.ToString().Equals("True")))
                    {
                        enumerator = node1.ChildNodes.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            node2 = (System.Xml.XmlNode)enumerator.Current;
                            // Case-sensitive match on ConvertFile among the direct children of the
                            // Skin.
                            if (node2.LocalName.ToString().Equals("ConvertFile"))
                            {
                                node2.InnerText = text;
                                // The save happens only after the first matching element is found,
                                // so a Config.xml without a ConvertFile element under an active
                                // Skin is left unchanged.
                                document.Save(Module1.Get_settingsFile()+"\\Config.xml");
                                return;
                            }
                        }
                    }
                }   
                
            }
            catch(System.Exception exception)
            { 
            // Logged and swallowed, so the caller sees a normal return.
            LogMessage.Log(exception.Message.ToString());
            node2 = null; }
            node2 = null;
        }

    
        /// <summary>
        /// The values of the first active Config element of ConfigFile in a new settings block that
        /// the caller keeps. A value that is missing or unreadable stays 0; the RST_* fields take
        /// 1 or 0, written as a number or as True/False.
        /// </summary>
        public static unsafe _CF_Config_fram_SETTINGS* Get_ConfigFrame(string ConfigFile)
        {
            // AllocHGlobal does not clear the memory it returns, so the next line writes a default
            // struct to set every field to 0 before parsing starts. The block is unmanaged, so the
            // garbage collector never frees it; the caller must release it with
            // Marshal.FreeHGlobal.
            _CF_Config_fram_SETTINGS* ConfigSetting = (_CF_Config_fram_SETTINGS*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(_CF_Config_fram_SETTINGS));
            *ConfigSetting = new _CF_Config_fram_SETTINGS();
            // A failure anywhere below still returns the pointer. A missing file, for example,
            // yields a block of all zeros.
            try
            {
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                // A relative ConfigFile resolves against the process's current directory.
                document.Load(ConfigFile);
                // Config elements at any depth, in document order.
                foreach (System.Xml.XmlNode config in document.DocumentElement.GetElementsByTagName("Config"))
                {
                    // Ordinal, case-sensitive compare on the first attribute, the same test the
                    // setters use, so the element read here is the first one they write.
                    if (!(config.Attributes.Count > 0 && config.Attributes.Item(0).Value.Equals("True")))
                        continue;
                    // Direct children, including text and comment nodes. Those have names starting
                    // with "#" and match no case below.
                    foreach (System.Xml.XmlNode node in config.ChildNodes)
                    {
                        // Trim removes surrounding whitespace, so a value written on its own
                        // indented line still parses.
                        string text = node.InnerText.Trim();
                        long value;
                        bool flag;
                        // Numbers are tried first: 1 gives 1 and -5 gives -5. Text that is not a
                        // number falls back to bool parsing, which ignores case, so True or true
                        // gives 1, while False, an empty element or abc gives 0.
                        if (!long.TryParse(text, out value))
                            value = bool.TryParse(text, out flag) && flag ? 1 : 0;
                        // There is no default case, so unknown names such as ConvertFile or MACs
                        // are ignored. If a name appears twice, the later element's value wins.
                        switch (node.LocalName)
                        {
                            // An unchecked cast from long to int keeps only the low 32 bits, so
                            // 4294967297 becomes 1.
                            case "SYNC_FRAME_CYCLES": ConfigSetting->SYNC_FRAME_CYCLES = (int)value; break;
                            // Any nonzero value gives 1, so 2 or -1 are both stored as 1.
                            case "RST_SYS": ConfigSetting->RST_SYS = (byte)(value != 0 ? 1 : 0); break;
                            case "RST_STAT": ConfigSetting->RST_STAT = (byte)(value != 0 ? 1 : 0); break;
                            case "RST_SALSA": ConfigSetting->RST_SALSA = (byte)(value != 0 ? 1 : 0); break;
                            // WIDTH and HEIGHT use the same low-32-bit cast as SYNC_FRAME_CYCLES.
                            case "WIDTH": ConfigSetting->WIDTH = (int)value; break;
                            case "HEIGHT": ConfigSetting->HEIGHT = (int)value; break;
                            // The CLK fields are cast to int the same way.
                            case "CLK_SRC": ConfigSetting->CLK_SRC = (int)value; break;
                            case "CLK_M": ConfigSetting->CLK_M = (int)value; break;
                            case "CLK_D": ConfigSetting->CLK_D = (int)value; break;
                            // The cast to uint also keeps the low 32 bits, so -1294967296, as
                            // written by Set_ConfigFrame for 3000000000, comes back as 3000000000.
                            case "H_FP": ConfigSetting->H_FP = (uint)value; break;
                            case "H_PW": ConfigSetting->H_PW = (uint)value; break;
                            case "H_BP": ConfigSetting->H_BP = (uint)value; break;
                            case "V_FP": ConfigSetting->V_FP = (uint)value; break;
                            case "V_PW": ConfigSetting->V_PW = (uint)value; break;
                            case "V_BP": ConfigSetting->V_BP = (uint)value; break;
                            // The USER fields follow the same uint rule as the H_ and V_ fields.
                            case "USER0": ConfigSetting->USER0 = (uint)value; break;
                            case "USER1": ConfigSetting->USER1 = (uint)value; break;
                        }
                    }
                    // The loop stops after the first active Config, so later active ones are not
                    // read, even though Set_ConfigFrame writes to all of them.
                    break;
                }
            }
            catch (System.Exception exception)
            {
                // The message is logged and the pointer is still returned. Fields filled before
                // the failure keep their values.
                LogMessage.Log(exception.Message.ToString());
            }
            return ConfigSetting;
        }

        /// <summary>The same from ConfigFrame.xml in the settings folder.</summary>
        public static unsafe _CF_Config_fram_SETTINGS* Get_ConfigFrame()
        {
            // Uses the ConfigFrame.xml path that the parameterless Set_ConfigFrame writes, so
            // reading and writing meet in the same file. The caller owns the returned block,
            // exactly as with the overload.
            return Get_ConfigFrame(Module1.Get_settingsFile() + "\\ConfigFrame.xml");
        }
}
