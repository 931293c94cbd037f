// Stand-in for Enterprise Library Logging (Microsoft.Practices.EnterpriseLibrary), which no registry here serves.
// Only what Evredex.Log.LogClass calls: the configuration source, the writer and its factory, the log entry,
// and the section "loggingConfiguration" with its priority filters and flat-file, rolling flat-file and XML listeners.
// Every listener appends one line an entry to its file: time, severity, priority, title, message.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class FileConfigurationSource
    {
        private readonly string _ConfigurationFile;

        public FileConfigurationSource(string configurationFilepath)
        {
            _ConfigurationFile = Path.GetFullPath(configurationFilepath);
        }

        public string ConfigurationFile
        {
            get { return _ConfigurationFile; }
        }

        public ConfigurationSection GetSection(string sectionName)
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
            fileMap.ExeConfigFilename = _ConfigurationFile;
            return ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None).GetSection(sectionName);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        /// <summary>
        /// TimeStamp, Priority and Severity keep their zero defaults unless set; the library's
        /// entry starts with the current UTC time, Priority -1 and Severity Information.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        public int Priority { get; set; }
        public string Title { get; set; }
        public TraceEventType Severity { get; set; }
        public string Message { get; set; }
    }

    public class LogWriterFactory
    {
        private readonly FileConfigurationSource _Source;

        public LogWriterFactory(FileConfigurationSource configurationSource)
        {
            _Source = configurationSource;
        }

        public LogWriter Create()
        {
            LoggingSettings settings = (LoggingSettings)_Source.GetSection(LoggingSettings.SectionName);
            if (settings == null)
                throw new ConfigurationErrorsException("The section " + LoggingSettings.SectionName + " is missing in " + _Source.ConfigurationFile);

            LogWriter writer = new LogWriter();
            foreach (LogFilterData filter in settings.LogFilters)
            {
                PriorityFilterData priorityFilter = filter as PriorityFilterData;
                if (priorityFilter != null)
                    writer.PriorityFilters.Add(new KeyValuePair<int, int>(priorityFilter.MinimumPriority, priorityFilter.MaximumPriority));
            }
            string folder = Path.GetDirectoryName(_Source.ConfigurationFile);
            foreach (TraceListenerData listener in settings.TraceListeners)
            {
                if (!string.IsNullOrEmpty(listener.FileName))
                    writer.Files.Add(Path.Combine(folder, listener.FileName));
            }
            return writer;
        }
    }

    public class LogWriter
    {
        private readonly List<KeyValuePair<int, int>> _PriorityFilters = new List<KeyValuePair<int, int>>();
        private readonly List<string> _Files = new List<string>();

        internal List<KeyValuePair<int, int>> PriorityFilters
        {
            get { return _PriorityFilters; }
        }

        internal List<string> Files
        {
            get { return _Files; }
        }

        public void Write(LogEntry log)
        {
            foreach (KeyValuePair<int, int> filter in _PriorityFilters)
            {
                if (log.Priority < filter.Key || log.Priority > filter.Value)
                    return;
            }
            // Every listener gets this one fixed tab-separated line; in the library each listener
            // formats the entry through its own formatter and writes only for the categories
            // routed to it.
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}\t{4}{5}",
                log.TimeStamp, log.Severity, log.Priority, log.Title, log.Message, Environment.NewLine);
            lock (_Files)
            {
                foreach (string file in _Files)
                {
                    string folder = Path.GetDirectoryName(file);
                    if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
                    File.AppendAllText(file, line, Encoding.UTF8);
                }
            }
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public class LoggingSettings : ConfigurationSection
    {
        public const string SectionName = "loggingConfiguration";

        [ConfigurationProperty("logFilters")]
        public ConfigurationElementList<LogFilterData> LogFilters
        {
            get { return (ConfigurationElementList<LogFilterData>)this["logFilters"]; }
        }

        [ConfigurationProperty("listeners")]
        public ConfigurationElementList<TraceListenerData> TraceListeners
        {
            get { return (ConfigurationElementList<TraceListenerData>)this["listeners"]; }
        }

        // The section is written whole, each element with the attributes it holds.
        protected override string SerializeSection(ConfigurationElement parentElement, string name, ConfigurationSaveMode saveMode)
        {
            StringBuilder text = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            xmlSettings.OmitXmlDeclaration = true;
            xmlSettings.ConformanceLevel = ConformanceLevel.Fragment;
            using (XmlWriter writer = XmlWriter.Create(text, xmlSettings))
            {
                writer.WriteStartElement(name);
                WriteList(writer, "listeners", TraceListeners);
                WriteList(writer, "logFilters", LogFilters);
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        private static void WriteList<T>(XmlWriter writer, string name, ConfigurationElementList<T> list) where T : NameTypeConfigurationElement
        {
            writer.WriteStartElement(name);
            foreach (T element in list)
            {
                writer.WriteStartElement("add");
                foreach (PropertyInformation property in element.ElementInformation.Properties)
                {
                    if (property.Value != null)
                        writer.WriteAttributeString(property.Name, property.Converter.ConvertToInvariantString(property.Value));
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// An element of a list that names its class in the attribute "type" (a class of this namespace).
    /// </summary>
    public class NameTypeConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("type", IsRequired = true)]
        public string Type
        {
            get { return (string)this["type"]; }
            set { this["type"] = value; }
        }

        internal void Read(XmlReader reader)
        {
            DeserializeElement(reader, false);
        }
    }

    public class ConfigurationElementList<T> : ConfigurationElementCollection, IEnumerable<T> where T : NameTypeConfigurationElement
    {
        public ConfigurationElementList()
        {
            AddElementName = "add-" + typeof(T).Name;
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return (ConfigurationElement)Activator.CreateInstance(typeof(T));
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((T)element).Name;
        }

        // <add type="..."/> makes an element of the class that it names.
        protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
        {
            if (elementName != "add")
                return base.OnDeserializeUnrecognizedElement(elementName, reader);
            // The type attribute must be the short name of a class in this namespace; Enterprise
            // Library reads an assembly-qualified type name there, which this lookup does not find
            // and so rejects with an exception.
            Type type = typeof(T).Assembly.GetType(typeof(T).Namespace + "." + reader.GetAttribute("type"));
            if (type == null || !typeof(T).IsAssignableFrom(type))
                throw new ConfigurationErrorsException("Unknown type " + reader.GetAttribute("type"), reader);
            T element = (T)Activator.CreateInstance(type);
            element.Read(reader);
            BaseAdd(element);
            return true;
        }

        public new IEnumerator<T> GetEnumerator()
        {
            System.Collections.IEnumerator elements = base.GetEnumerator();
            while (elements.MoveNext())
                yield return (T)elements.Current;
        }
    }

    public class LogFilterData : NameTypeConfigurationElement
    {
    }

    public class PriorityFilterData : LogFilterData
    {
        [ConfigurationProperty("minimumPriority", DefaultValue = 0)]
        public int MinimumPriority
        {
            get { return (int)this["minimumPriority"]; }
            set { this["minimumPriority"] = value; }
        }

        [ConfigurationProperty("maximumPriority", DefaultValue = int.MaxValue)]
        public int MaximumPriority
        {
            get { return (int)this["maximumPriority"]; }
            set { this["maximumPriority"] = value; }
        }
    }

    public class TraceListenerData : NameTypeConfigurationElement
    {
        [ConfigurationProperty("fileName")]
        public string FileName
        {
            get { return (string)this["fileName"]; }
            set { this["fileName"] = value; }
        }
    }

    public class FlatFileTraceListenerData : TraceListenerData
    {
    }

    /// <summary>
    /// No rolling here: the file only grows, unlike the library's listener, which rolls it over by
    /// size or time.
    /// </summary>
    public class RollingFlatFileTraceListenerData : TraceListenerData
    {
    }

    /// <summary>
    /// Writes the same tab-separated line as the flat-file listeners; the library's XML listener
    /// writes each entry as XML.
    /// </summary>
    public class XmlTraceListenerData : TraceListenerData
    {
    }
}
