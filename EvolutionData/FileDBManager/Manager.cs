/*
 * Manages .db files on disk under rootBase. The root folder holds the working database, Repository
 * holds saved copies, and Template holds the blank starting file. GetPathFiles lists bare file
 * names, and GetCurrentName treats the root's file as current only when it is the sole file there.
 * New wipes the root and copies the template in. Save copies the current file into Repository
 * under a name and then calls New, so the working file is reset afterwards. Every path is rootBase
 * joined to a suffix, so suffixes must start with a slash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EvolutionData.FileDBManager
{
    public static class Manager
    {
        /// <summary>
        /// File name that New copies from Template into the root, and that IsCurrentDefaultSource
        /// compares against.
        /// </summary>
        public static string defaultName = "evolution.db";
        /// <summary>
        /// Relative to the process working directory; for example "./Resource/DB" + "/evolution.db"
        /// gives the working file's path.
        /// </summary>
        public static string rootBase = @"./Resource/DB";

        /// <summary>
        /// Deletes every file directly in the root folder; Repository and Template survive because
        /// GetPathFiles lists files only, and any exception is caught and discarded.
        /// </summary>
        public static void DeleteAll()
        {
            try
            {
                var files = GetPathFiles(string.Empty);
                if (files != null && files.Count > 0)
                {
                    files.Where(x => !string.IsNullOrEmpty(x)).ToList().ForEach(x =>
                    {
                        File.Delete(rootBase + @"/" + x);
                    });
                }
            }
            catch (Exception ex)
            {
            }
        }

        public static void DeleteAllExceptCurrent(string currentDB)
        {
            try
            {
                var files = GetPathFiles(string.Empty);
                if (files != null && files.Count > 0)
                {
                    // Keeps the file named currentDB plus ".db", so callers pass a base name such
                    // as "site", not "site.db".
                    files.Where(x => !string.IsNullOrEmpty(x) && x != currentDB + ".db").ToList().ForEach(x =>
                    {
                        File.Delete(rootBase + @"/" + x);
                    });
                }
            }
            catch (Exception ex)
            {
            }

        }

        public static void DeleteCurrent()
        {
            // Empty unless the root holds exactly one file, in which case nothing is deleted.
            string sCurrentName = GetCurrentName();
            try
            {
                if (!string.IsNullOrEmpty(sCurrentName))
                {
                    File.Delete(rootBase + @"/" + sCurrentName);
                }
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        public static void New()
        {

            try
            {
                DeleteAll();
                // Runs after DeleteAll so the template copy becomes the root's only file;
                // overwrite is enabled, so an existing file of that name raises no error.
                File.Copy(GetPath(@"/Template/" + defaultName), GetPath(@"/" + defaultName), true);
            }
            catch (FileNotFoundException fex)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        public static void Save()//to repository
        {
            Save(string.Empty);
        }

        public static void Save(string newname)//to repository
        {
            string sCurrentName = GetCurrentName();

            if (sCurrentName != null && sCurrentName != string.Empty)
            {
                if (newname == string.Empty)
                {
                    // CopyToRepository adds the extension again.
                    newname = Path.GetFileNameWithoutExtension(sCurrentName);
                }
                CopyToRepository(sCurrentName, newname);
                // Resets the root to a fresh template once the copy is stored.
                New();

            }
        }

        public static void CopyToCurrent(string name)
        {
            try
            {
                // Overwrite is off, so this throws if a file of that name already exists in the
                // root; name must include its extension.
                File.Copy(GetPath(@"/Repository/" + name), GetPath(@"/" + name));
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        public static void CopyToRepository(string name)
        {
            CopyToRepository(name, name);
        }

        public static void CopyToRepository(string name, string newName)
        {
            try
            {
                string sCurrentName = GetCurrentName();
                // The source is the root's current file from GetCurrentName. It is copied to
                // Repository as newName.db, and that copy is then copied back into the root under
                // the same name.
                File.Copy(GetPath(@"/" + sCurrentName), GetPath(@"/Repository/" + newName + ".db"),true);
                File.Copy(GetPath(@"/Repository/" + newName + ".db"), GetPath(@"/" + newName + ".db"),true);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public static List<string> GetRepositoryNames()
        {
            List<string> files = GetPathFiles(@"/Repository");
            // Replace removes every ".db" occurrence, e.g. "site.db" becomes "site".
            files = files.Select(x => x.Replace(".db", string.Empty)).ToList();

            return files;
        }

        private static string GetPath(string relativePath)
        {
            return rootBase + relativePath;
        }

        public static string GetCurrentName()
        {
            string sCurrentName = string.Empty;
            List<string> files = GetPathFiles(string.Empty);
            // Zero or several files yield an empty string, which callers treat as having no
            // current database.
            if (files.Count() == 1)
            {
                sCurrentName = files.FirstOrDefault();
            }
            return sCurrentName;
        }

        private static List<string> GetPathFiles(string path)
        {
            List<string> files = new List<string>();


            // Returns full paths of files only, not subfolders, and FileInfo.Name trims each one
            // to its bare name; throws if the folder is missing.
            string[] dir = Directory.GetFiles(rootBase + path);
            if (dir != null && dir.Count() > 0)
            {
                foreach (var item in dir)
                {
                    FileInfo fi = new FileInfo(item);
                    files.Add(fi.Name);
                }
            }

            return files;
        }

        private static bool IsCurrentDefaultSource()
        {
            bool result = false;

            if (GetCurrentName() == defaultName)
            {
                result = true;
            }

            return result;
        }
    }

}
