/*
 * Appends error messages and stack-trace text to the log file named in the configuration, through
 * one lazily created instance that all callers share.
 */
using System;
using System.IO;

namespace Daldetor.CRMMOSSIntegration.Utils
{
    public class Logger
    {
        private static volatile Logger _instance;

        //Because it is in the singleton pattern.
        private Logger()
        {

        }

        public static Logger Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        // This second check inside the lock stops two threads that both saw null
                        // from each creating an instance.
                        if (_instance == null)
                            _instance = new Logger();
                    }
                }

                return _instance;
            }
        }

        public void LogError(Exception ex)
        {

            String filePath = ConfigurationReader.GetLogFilePath();
            // Nothing is written when the path is empty or the file is missing, because the file
            // is never created here; each call reopens it for appending.
            if (File.Exists(filePath))
            {
                StreamWriter sw = new StreamWriter(filePath, true);
                sw.WriteLine(ex.Message);
                sw.Close();
            }

        }

        public void LogComment(string strError)
        {


            string filePath = ConfigurationReader.GetLogFilePath();
            if (File.Exists(filePath))
            {
                StreamWriter sw = new StreamWriter(filePath,true);
                sw.WriteLine(strError);
                sw.Close();
            }

        }

        private static object _syncRoot = new Object();
    }
}
