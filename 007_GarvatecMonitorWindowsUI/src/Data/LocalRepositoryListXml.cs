using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Xml.Serialization;

namespace Garvatec.Monitor.Windows.UI.Data
{

    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.elnelix.com/Garvatec/LocalRepositoryTracking.xsd")]
    [XmlRootAttribute(Namespace="http://www.elnelix.com/Garvatec/LocalRepositoryTracking.xsd", IsNullable=false)]
    public class LocalRepositoryListXml : INotifyPropertyChanged
    {
        private LocalRepositoryXml[] repositoryField;

        [XmlElementAttribute("repository")]
        public LocalRepositoryXml[] repository
        {
            get
            {
                return this.repositoryField;
            }
            set
            {
                this.repositoryField = value;
                this.RaisePropertyChanged("repository");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.elnelix.com/Garvatec/LocalRepositoryTracking.xsd")]
    public class LocalRepositoryXml : INotifyPropertyChanged
    {
        private string pathField;
        private string captionField;
        private bool suppressedField;
        private bool suppressedFieldSpecified;

        [XmlAttributeAttribute()]
        public string path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
                this.RaisePropertyChanged("path");
            }
        }

        [XmlAttributeAttribute()]
        public string caption
        {
            get
            {
                return this.captionField;
            }
            set
            {
                this.captionField = value;
                this.RaisePropertyChanged("caption");
            }
        }

        [XmlAttributeAttribute()]
        public bool suppressed
        {
            get
            {
                return this.suppressedField;
            }
            set
            {
                this.suppressedField = value;
                this.RaisePropertyChanged("suppressed");
            }
        }

        [XmlIgnoreAttribute()]
        public bool suppressedSpecified 
        { 
            get
            {
                return this.suppressedFieldSpecified;
            }
            set
            {
                this.suppressedFieldSpecified = value;
                this.RaisePropertyChanged("suppressedSpecified");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
