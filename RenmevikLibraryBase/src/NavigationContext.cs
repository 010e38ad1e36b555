using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Where the user is while browsing by keywords: the path of chosen groups and the header of
    /// the level shown now. Moves raise PropertyChanged for "NavigationPath" and/or
    /// "NavigationHeader".
    /// </summary>
    public class NavigationContext : INotifyPropertyChanged
    {
        public NavigationContext()
        {
            NavigationPath = new NavigationPath();
            NavigationHeader = new NavigationHeader();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public NavigationPath NavigationPath { get; private set; }
        public NavigationHeader NavigationHeader { get; private set; }

        /// <summary>
        /// True once a group has been chosen or a level is shown.
        /// </summary>
        public bool HasNavigation
        {
            get { return NavigationPath.Count > 0 || NavigationHeader.NavigationSource != NavigationHeader.NavigationSourceEnum.Undefined; }
        }

        /// <summary>
        /// Steps into the chosen group: the current level and the group's keyword join the path,
        /// and nextNavigationHeader (or an empty header) becomes the level shown.
        /// </summary>
        public void GoNavigationPathForward(Keyword keywordValue, NavigationHeader nextNavigationHeader)
        {
            NavigationPath.Add(new NavigationPathItem(NavigationHeader, keywordValue));
            NavigationHeader = CopyOf(nextNavigationHeader);
            RaisePropertyChanged("NavigationPath");
            RaisePropertyChanged("NavigationHeader");
        }

        /// <summary>
        /// Goes back to the level of the given path item: that item and every one below it leave
        /// the path, and its header is shown again. An item not in the path changes nothing.
        /// </summary>
        public void NavigateBack(NavigationPathItem navigationPathItem)
        {
            int index = NavigationPath.IndexOf(navigationPathItem);
            if (index < 0)
                return;
            NavigationHeader = CopyOf(NavigationPath[index].NavigationHeader);
            NavigationPath.RemoveRange(index, NavigationPath.Count - index);
            RaisePropertyChanged("NavigationPath");
            RaisePropertyChanged("NavigationHeader");
        }

        /// <summary>
        /// Shows the given source with no keyword level, keeping the path.
        /// </summary>
        public void ResetNavigationHeader(NavigationHeader.NavigationSourceEnum navigationSource, bool notify)
        {
            NavigationHeader = new NavigationHeader(navigationSource);
            if (notify)
                RaisePropertyChanged("NavigationHeader");
        }

        /// <summary>
        /// Goes back to the root, showing the given header.
        /// </summary>
        public void ResetNavigationPath(NavigationHeader navigationHeader)
        {
            NavigationPath.Clear();
            NavigationHeader = CopyOf(navigationHeader);
            RaisePropertyChanged("NavigationPath");
            RaisePropertyChanged("NavigationHeader");
        }

        /// <summary>
        /// Goes back to the root, showing the given source with no keyword level.
        /// </summary>
        public void ResetNavigationPathAndHeader(NavigationHeader.NavigationSourceEnum navigationSource, bool notify)
        {
            // The path is told changed only when it was not at the root already (a lister clears
            // its items on a new path).
            bool pathChanged = NavigationPath.Count > 0;
            NavigationPath.Clear();
            NavigationHeader = new NavigationHeader(navigationSource);
            if (notify)
            {
                if (pathChanged)
                    RaisePropertyChanged("NavigationPath");
                RaisePropertyChanged("NavigationHeader");
            }
        }

        /// <summary>
        /// Takes the path and header of another context (for example one restored from a link).
        /// </summary>
        public void UpdateNavigationPathAndHeader(NavigationContext navigationContext)
        {
            NavigationPath = navigationContext.NavigationPath.DeepClone();
            NavigationHeader = CopyOf(navigationContext.NavigationHeader);
            RaisePropertyChanged("NavigationPath");
            RaisePropertyChanged("NavigationHeader");
        }

        private static NavigationHeader CopyOf(NavigationHeader navigationHeader)
        {
            NavigationHeader copy = new NavigationHeader();
            if (navigationHeader != null)
                navigationHeader.DeepCopyTo(copy);
            return copy;
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void DeepCopyTo(NavigationContext target)
        {
            target.NavigationPath = NavigationPath.DeepClone();
            NavigationHeader.DeepCopyTo(target.NavigationHeader);
        }

        public override bool Equals(object obj)
        {
            NavigationContext other = obj as NavigationContext;
            return other != null && other.NavigationPath.Equals(NavigationPath) && other.NavigationHeader.Equals(NavigationHeader);
        }

        public override int GetHashCode()
        {
            return NavigationPath.GetHashCode() ^ NavigationHeader.GetHashCode();
        }

        internal void SerializeBinaryTo(BinaryWriter writer)
        {
            writer.Write(NavigationPath.Count);
            foreach (NavigationPathItem item in NavigationPath)
                item.SerializeBinaryTo(writer);
            NavigationHeader.SerializeBinaryTo(writer);
        }

        internal void DeserializeBinaryFrom(BinaryReader reader)
        {
            NavigationPath.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
                NavigationPath.Add(NavigationPathItem.DeserializeBinaryFrom(reader));
            NavigationHeader.DeserializeBinaryFrom(reader);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Navigation");
            foreach (NavigationPathItem item in NavigationPath)
                item.WriteXml(writer);
            NavigationHeader.WriteXml(writer);
            writer.WriteEndElement();
        }

        internal void ReadXml(XElement element)
        {
            NavigationPath.Clear();
            NavigationPath.AddRange(element.Elements("Step").Select(NavigationPathItem.FromXml));
            XElement header = element.Element("Header");
            NavigationHeader = new NavigationHeader();
            if (header != null)
                NavigationHeader.ReadXml(header);
        }
    }
}
