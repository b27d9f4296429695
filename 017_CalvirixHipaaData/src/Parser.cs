/*
 * Loads an EDI file, checks every transaction set in it and attaches a typed HIPAA data object to
 * each one. Parse is the entry point: it shows a wait cursor, calls execute, and turns any
 * exception into a message string instead of letting it propagate. execute builds a schema tree
 * from the private schema for the file's HIPAA standard and runs a partial tree build over the
 * file. It then walks interchanges, groups and transaction sets in nested order, parsing each
 * set's document node.
 */
namespace Calvirix.Hipaa.Data
{
    using Calvirix.Edi.Bin;
    using Calvirix.Hipaa.Data.H834;
    using System;
    using System.Windows.Forms;

    public static class Parser
    {
        /// <summary>
        /// Nothing in this class assigns it, so the schema tree is always built with false.
        /// </summary>
        private static bool _RigidParsingRule;

        static Parser()
        {
        }

        private static CEdiFile execute(string sFile)
        {
            TreeView treeView = new TreeView();
            TreeView tree2 = new TreeView();
            CEdiFile file = new CEdiFile(sFile);
            string schemaFilePath = new HipaaSchema(file.HipaaStd).HipaaPrivateSchema();
            BinUI.BuildSchemaTree(tree2, schemaFilePath, _RigidParsingRule, file.HipaaStd.ToString());
            clsTreeD2.PartialBuild(file, treeView, tree2);
            foreach (CISA cisa in file)
            {
                foreach (CGS cgs in cisa)
                {
                    foreach (CST cst in cgs)
                    {
                        clsTreeD.Parse(cst.DocNode, null, null);
                        // A value of zero or more marks a bad segment; it is zero-based, so
                        // position 4 is reported as segment 5.
                        if (cst.InvalidSegmentPosition >= 0)
                        {
                            // The first bad transaction set stops the whole file; Parse catches
                            // this and returns its message with edi left null.
                            throw new Exception("Parser detected error in Transaction Set with Control Number:" + cst.ControlNumber + Environment.NewLine + "Error on segment " + (cst.InvalidSegmentPosition + 1).ToString() + " inside this transaction set." + Environment.NewLine + "Segment value: " + cst.InvalidSegment);
                        }
                        string data = file.HipaaStd.ToString();
                        // The match is by substring on the standard's name and checked in order
                        // 837, 835, 834, 271, so the first code found decides the data object.
                        if (data.IndexOf("837") >= 0)
                        {
                            cst.HipaaData = new Hipaa.Data.H837.C837(cst);
                        }
                        else if (data.IndexOf("835") >= 0)
                        {
                            cst.HipaaData = new Hipaa.Data.H835.C835(cst);
                        }
                        else if (data.IndexOf("834") >= 0)
                        {
                            cst.HipaaData = new Hipaa.Data.H834.C834(cst);
                        }
                        else if (data.IndexOf("271") >= 0)
                        {
                            cst.HipaaData = new Hipaa.Data.H270.C271(cst);
                        }
                        else
                        {
                            // Any other standard leaves the transaction set without a data object.
                            cst.HipaaData = null;
                        }
                    }
                }
            }
            return file;
        }

        /// <summary>
        /// Returns null on success with edi set; on failure returns text starting with "Exception:"
        /// and edi is null.
        /// </summary>
        public static string Parse(string sFile, out CEdiFile edi)
        {
            string str = null;
            edi = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                edi = execute(sFile);
            }
            catch (CEdiException exception)
            {
                // For CEdiException the full ToString text is kept, including type and stack
                // trace; other exceptions keep only their messages.
                str = "Exception:" + exception.ToString();
            }
            catch (Exception exception2)
            {
                str = "Exception:" + exception2.Message;
                // Each inner exception adds its message on a new line, innermost last.
                while (exception2.InnerException != null)
                {
                    exception2 = exception2.InnerException;
                    str = str + Environment.NewLine + exception2.Message;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return str;
        }
    }
}
