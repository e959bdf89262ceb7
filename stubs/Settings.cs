// Stand-in for the settings manager of the outside library Belnelia.SupplyChain.DotNet.Util,
// which no package registry serves: the values are kept in one XML file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Belnelia.SupplyChain.DotNet.Util
{
    /// <summary>
    /// Named values kept between sessions.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// A missing key reads null and adds nothing.
        /// </summary>
        object this[string Key] { get; set; }

        /// <summary>
        /// Number of values held.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Writes every value to the file, with the comment at its top.
        /// </summary>
        void Save(string Comment);
    }

    public static class SettingsFactory
    {
        /// <summary>
        /// Loads the values of the file when it exists; otherwise the settings start empty.
        /// </summary>
        public static ISettings CreateSettingsManager(string PathFile)
        {
            return new XmlSettings(PathFile);
        }
    }

    internal class XmlSettings : ISettings
    {
        private readonly string _pathFile;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public XmlSettings(string PathFile)
        {
            _pathFile = PathFile;
            if (File.Exists(PathFile))
            {
                foreach (XElement setting in XDocument.Load(PathFile).Root.Elements("Setting"))
                {
                    _values[(string)setting.Attribute("Key")] = setting.Value;
                }
            }
        }

        public object this[string Key]
        {
            get
            {
                object value;
                return _values.TryGetValue(Key, out value) ? value : null;
            }
            set { _values[Key] = value; }
        }

        public int Count
        {
            get { return _values.Count; }
        }

        public void Save(string Comment)
        {
            new XDocument(
                new XComment(Comment),
                new XElement("Settings", _values.Select(x => new XElement("Setting", new XAttribute("Key", x.Key), x.Value))))
                .Save(_pathFile);
        }
    }
}
