/*
 * Wraps an Enterprise Library LogWriter that is built from an external configuration file, and
 * edits the logging section of that same file. The constructor checks that the file exists and
 * builds the writer. A missing file turns Enabled off, and any failure is shown in a message box.
 * SetPriorityFilter and ChangeLogsPath open the file as a mapped exe configuration, change the
 * named section and save only when a value actually changed. ChangeLogsPath also rebuilds the
 * writer afterwards. Every public WriteLog overload derives a title from its caller and passes it
 * to one private method, which does nothing while Enabled is false.
 */
using System;
using System.Configuration;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Evredex.Log
{
    public class LogClass
    {
        //===========================================================================
        // Proprietà locali
        //===========================================================================

        private LogWriter _LogWriter;
        /// <summary>
        /// Path of the configuration file. Both the LogWriterFactory and ConfigurationManager read
        /// this same file.
        /// </summary>
        private string _ConfigFile;
        /// <summary>
        /// Name of the section that is cast to LoggingSettings whenever the file is edited or
        /// queried.
        /// </summary>
        private string _LogSection;
        private bool _Enabled;
        /// <summary>
        /// Gate checked by the private WriteLog. The constructor sets it false when the file is
        /// missing, and callers may toggle it later.
        /// </summary>
        public bool Enabled
        {
            set { _Enabled = value; }
            get { return _Enabled; }
        }
        //===========================================================================
        // Costruttori
        //===========================================================================
        public LogClass(string configFile, string sectionLog)
        {
            _ConfigFile = configFile;
            _LogSection = sectionLog;
            // Enabled starts true. Only the missing-file branch below turns it off; an exception
            // from createLogWriter is shown but leaves it on.
            this.Enabled = true;
            
            // With no file there is nothing to build the writer from, so the constructor disables
            // logging and returns early.
            if (!System.IO.File.Exists(_ConfigFile))
            {
                System.Windows.Forms.MessageBox.Show("Il File di Log non è stato trovato" + configFile + "Non è possibile scrivere log.", "Errore in Logging..", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Enabled = false;
                return;
            }

            try
            {
                this.createLogWriter();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), TextHelper.DecodeBase64Unicode("HgRIBDgEMQQ6BDAEIAA4BD0EOARGBDgEMAQ7BDgENwQwBEYEOAQ4BCAAOwQ+BDMEMAQ="), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        private void createLogWriter()
        {
            // FileConfigurationSource reads the file directly instead of the application's own
            // config. Each call replaces _LogWriter with one that reflects the file's current,
            // saved contents.
            LogWriterFactory writerFactory = new LogWriterFactory(new FileConfigurationSource(_ConfigFile));
            _LogWriter = writerFactory.Create();
        }


        /// <summary>
        /// Opens the file as an editable Configuration. It returns null when HasFile is false, and
        /// every caller treats that null as "nothing to change" and returns its default.
        /// </summary>
        private System.Configuration.Configuration getMappedExeConfiguration()
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = _ConfigFile;
            System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            if (config.HasFile)
            {
                return config;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets both bounds on every PriorityFilterData in the section and skips other filter
        /// types. It returns true only if some bound differed and the file was saved. Example: a
        /// filter of 0..10 with (2, 10) changes the minimum, saves and returns true; repeating the
        /// call returns false.
        /// </summary>
        public bool SetPriorityFilter(int min, int max)
        {
            System.Configuration.Configuration config = getMappedExeConfiguration();
            if (config != null)
            {
                bool modified = false;

                LoggingSettings settings = (LoggingSettings)config.GetSection(_LogSection);

                foreach (LogFilterData fd in settings.LogFilters)
                {
                    PriorityFilterData pfd = fd as PriorityFilterData;
                    if (pfd == null) continue;
                    if (pfd.MinimumPriority != min)
                    {
                        modified = true;
                        pfd.MinimumPriority = min;
                    };
                    if (pfd.MaximumPriority != max)
                    {
                        modified = true;
                        pfd.MaximumPriority = max;
                    };
                }

                // Saving only on change avoids rewriting the file when the requested range is
                // already in place.
                if (modified)
                {
                    config.Save();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the directory of the first flat-file listener, in section order. For example, a
        /// FileName of "C:\Logs\app.log" gives "C:\Logs". It returns an empty string when the file
        /// is missing or no such listener exists.
        /// </summary>
        public string GetLogsPath()
        {
            System.Configuration.Configuration config = getMappedExeConfiguration();
            if (config != null)
            {
                LoggingSettings settings = (LoggingSettings)config.GetSection(_LogSection);

                foreach (TraceListenerData td in settings.TraceListeners)
                {
                    FlatFileTraceListenerData ffd = td as FlatFileTraceListenerData;
                    if (ffd != null)
                    {
                        return Path.GetDirectoryName(ffd.FileName);
                    }
                }
            }

            return string.Empty;
        }

        public bool ChangeLogsPath(string newLogsPath)
        {
            try
            {
                // Creates the folder on demand. The second Exists check gates the edit, and any
                // exception from creation or the config calls is caught below.
                if (!Directory.Exists(newLogsPath)) Directory.CreateDirectory(newLogsPath);

                if (Directory.Exists(newLogsPath))
                {
                    System.Configuration.Configuration config = getMappedExeConfiguration();
                    if (config != null)
                    {
                        bool modified = false;

                        LoggingSettings settings = (LoggingSettings)config.GetSection(_LogSection);

                        foreach (TraceListenerData td in settings.TraceListeners)
                        {
                            FlatFileTraceListenerData ffd = td as FlatFileTraceListenerData;
                            XmlTraceListenerData xml = td as XmlTraceListenerData;
                            RollingFlatFileTraceListenerData rffd = td as RollingFlatFileTraceListenerData;

                            // The directory comparison is case-insensitive, so "C:\Logs" and
                            // "c:\logs" count as unchanged. Only the directory is replaced and the
                            // file name is kept: "D:\Old\app.log" moved to "E:\New" becomes
                            // "E:\New\app.log".
                            if (ffd != null && Path.GetDirectoryName(ffd.FileName).ToLower() != newLogsPath.ToLower())
                            {
                                modified = true;
                                ffd.FileName = Path.Combine(newLogsPath, Path.GetFileName(ffd.FileName));
                            }


                            // Same relocation for rolling flat-file listeners, keeping each file
                            // name.
                            if (rffd != null && Path.GetDirectoryName(rffd.FileName).ToLower() != newLogsPath.ToLower())
                            {
                                modified = true;
                                rffd.FileName = Path.Combine(newLogsPath, Path.GetFileName(rffd.FileName));
                            }

                            // Same relocation for XML listeners.
                            if (xml != null && Path.GetDirectoryName(xml.FileName).ToLower() != newLogsPath.ToLower())
                            {
                                modified = true;
                                xml.FileName = Path.Combine(newLogsPath, Path.GetFileName(xml.FileName));
                            }
                        }

                        if (modified)
                        {
                            // The file must be saved before the writer is rebuilt, because
                            // createLogWriter reads the file from disk; without the rebuild, later
                            // entries would still go to the old paths.
                            config.Save();
                            this.createLogWriter();
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the folder name and the exception message, then falls through to return
                // false.
                MessageBox.Show("Errore nella creazione della cartella " + newLogsPath + Environment.NewLine + ex.Message, TextHelper.DecodeBase64Unicode("HgRIBDgEMQQ6BDAEIAA/BEAEOAQgADgENwQ8BDUEPQQ1BD0EOAQ4BCAAPwRDBEIEOAQgADQEOwRPBCAAOwQ+BDMEPgQyBA=="), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        //===========================================================================
        // Metodi di scrittura LOG
        //===========================================================================

        private string getMessageLogTitle()
        {
            // Passing true asks for file and line information as well, although only the method is
            // used.
            StackTrace stackTrace = new StackTrace(true);   // get call stack 

            // Frame 0 is this method and frame 1 is the public WriteLog overload, so frame 2 is
            // the code that called WriteLog. This only holds while each overload calls this method
            // directly.
            StackFrame stackFrame = stackTrace.GetFrame(2);
            MethodBase methodBase = stackFrame.GetMethod();

            string methodName = methodBase.Name;  // get method name 

            string typeName = methodBase.DeclaringType.FullName; // get type full name

            // Formats the current thread's name (null when the thread is unnamed), the declaring
            // type's full name and the method name into the entry title.
            string title = String.Format(TextHelper.DecodeBase64Unicode("KAB7ADAAfQApAHsAMQB9AC4AewAyAH0A"), Thread.CurrentThread.Name, typeName, methodName);

            return title;
        }

        public void WriteLog(string logMessage)
        {

            // Defaults to Information severity and priority 0.
            WriteLog(getMessageLogTitle(), System.Diagnostics.TraceEventType.Information, 0, logMessage);
        }

        /// <summary>
        /// Scrive nel file di Log la stringa indicando il tipo
        /// </summary>
        /// <param name="logType">Parametro in input di tipo enum rappresentante il tipo di Log. I tipi possibili sono: Critical, Error, Warning, Information, Start, Stop</param>
        /// <param name="logMessage">Parametro in input di tipo stringa rappresentante il messaggio di Log</param>
        public void WriteLog(System.Diagnostics.TraceEventType logType, string logMessage)
        {
            // Priority defaults to 0.
            WriteLog(getMessageLogTitle(), logType, 0, logMessage);
        }
        /// <summary>
        /// Scrive nel file di Log la stringa di tipo Informativo
        /// </summary>
        /// <param name="priority">Parametro in input di tipo intero rappresentante la priorità della stringa da loggare (1 - 5)</param>
        /// <param name="logMessage">Parametro in input di tipo stringa rappresentante il messaggio di Log</param>
        public void WriteLog(int priority, string logMessage)
        {
            // Severity defaults to Information.
            WriteLog(getMessageLogTitle(), System.Diagnostics.TraceEventType.Information, priority, logMessage);
        }

        /// <summary>
        /// Scrive nel file di Log la stringa indicando tipologia e priorità
        /// </summary>
        /// <param name="logType">Parametro in input di tipo enum rappresentante il tipo di Log. I tipi possibili sono: Critical, Error, Warning, Information, Start, Stop</param>
        /// <param name="priority">Parametro in input di tipo intero rappresentante la priorità della stringa da loggare (1 - 5)</param>
        /// <param name="logMessage">Parametro in input di tipo stringa rappresentante il messaggio di Log</param>
        public void WriteLog(System.Diagnostics.TraceEventType logType, int priority, string logMessage)
        {
            WriteLog(getMessageLogTitle(), logType, priority, logMessage);
        }

        /// <summary>
        /// Shared target of all overloads. It builds a LogEntry stamped with local time and writes
        /// it only while Enabled is true.
        /// </summary>
        private void WriteLog(string title, System.Diagnostics.TraceEventType logType, int priority, string logMessage)
        {
            if (this.Enabled)
            {
                LogEntry le = new LogEntry();
                le.TimeStamp = DateTime.Now;
                le.Priority = priority;
                le.Title = title;
                le.Severity = logType;
                le.Message = logMessage;

                try
                {
                    // LogWriter.Write applies the filters configured in the section, such as the
                    // priority range set by SetPriorityFilter.
                    _LogWriter.Write(le);
                }
                catch (Exception ex)
                {
                    // A write failure is shown with the entry's title, its message and the
                    // exception text, and is not propagated to the caller.
                    MessageBox.Show(le.Title + TextHelper.DecodeBase64Unicode("IAA=") + le.Message + System.Environment.NewLine + System.Environment.NewLine + ex.Message, TextHelper.DecodeBase64Unicode("HgRIBDgEMQQ6BDAEIAA/BEAEOAQgADcEMAQ/BDgEQQQ4BCAAOwQ+BDMEMAQ="), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }


        }

    }
}
