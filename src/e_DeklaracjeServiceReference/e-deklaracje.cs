#pragma warning disable 1591

namespace Cynotra.e_DeklaracjeServiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DokumentZalacznikBinarnyPytanie))]
    public class DokumentPytanie : object, System.ComponentModel.INotifyPropertyChanged {
        
        private byte[] dokumentField;
        
        private DokumentPytanieJezyk jezykField;
        
        private bool jezykFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=0)]
        public byte[] Dokument {
            get {
                return this.dokumentField;
            }
            set {
                this.dokumentField = value;
                this.RaisePropertyChanged("Dokument");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public DokumentPytanieJezyk Jezyk {
            get {
                return this.jezykField;
            }
            set {
                this.jezykField = value;
                this.RaisePropertyChanged("Jezyk");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JezykSpecified {
            get {
                return this.jezykFieldSpecified;
            }
            set {
                this.jezykFieldSpecified = value;
                this.RaisePropertyChanged("JezykSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
    public class DokumentOdpowiedz : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string refIdField;
        
        private int statusField;
        
        private string statusOpisField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string refId {
            get {
                return this.refIdField;
            }
            set {
                this.refIdField = value;
                this.RaisePropertyChanged("refId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("status");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string statusOpis {
            get {
                return this.statusOpisField;
            }
            set {
                this.statusOpisField = value;
                this.RaisePropertyChanged("statusOpis");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
    public class DokumentZalacznikBinarnyPytanie : DokumentPytanie {
        
        private byte[] zalacznikField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=0)]
        public byte[] Zalacznik {
            get {
                return this.zalacznikField;
            }
            set {
                this.zalacznikField = value;
                this.RaisePropertyChanged("Zalacznik");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
    public class PobierzUpoPytanie : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string numerReferencyjnyField;
        
        private PobierzUpoPytanieJezyk jezykField;
        
        private bool jezykFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string NumerReferencyjny {
            get {
                return this.numerReferencyjnyField;
            }
            set {
                this.numerReferencyjnyField = value;
                this.RaisePropertyChanged("NumerReferencyjny");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public PobierzUpoPytanieJezyk Jezyk {
            get {
                return this.jezykField;
            }
            set {
                this.jezykField = value;
                this.RaisePropertyChanged("Jezyk");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JezykSpecified {
            get {
                return this.jezykFieldSpecified;
            }
            set {
                this.jezykFieldSpecified = value;
                this.RaisePropertyChanged("JezykSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
    public enum DokumentPytanieJezyk {
        
        /// <remarks/>
        de,
        
        /// <remarks/>
        en,
        
        /// <remarks/>
        pl,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
    public class PobierzUpoOdpowiedz : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string upoField;
        
        private int statusField;
        
        private string statusOpisField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Upo {
            get {
                return this.upoField;
            }
            set {
                this.upoField = value;
                this.RaisePropertyChanged("Upo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
                this.RaisePropertyChanged("Status");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string StatusOpis {
            get {
                return this.statusOpisField;
            }
            set {
                this.statusOpisField = value;
                this.RaisePropertyChanged("StatusOpis");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.mf.gov.pl/uslugiBiznesowe/DI/UslugiUBD/2013/11/05", ConfigurationName="e_DeklaracjeServiceReference.UslugiUBD")]
    public interface UslugiUBD {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:WyslijDokumentZbiorczy", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WyslijDokumentZbiorczyResponse WyslijDokumentZbiorczy(WyslijDokumentZbiorczyRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:WyslijDokumentZbiorczy", ReplyAction="*")]
        System.Threading.Tasks.Task<WyslijDokumentZbiorczyResponse> WyslijDokumentZbiorczyAsync(WyslijDokumentZbiorczyRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:PobierzUpo", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        PobierzUpoResponse PobierzUpo(PobierzUpoRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:PobierzUpo", ReplyAction="*")]
        System.Threading.Tasks.Task<PobierzUpoResponse> PobierzUpoAsync(PobierzUpoRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:WyslijNiepodpisanyDokumentZbiorczy", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        WyslijNiepodpisanyDokumentZbiorczyResponse WyslijNiepodpisanyDokumentZbiorczy(WyslijNiepodpisanyDokumentZbiorczyRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="urn:WyslijNiepodpisanyDokumentZbiorczy", ReplyAction="*")]
        System.Threading.Tasks.Task<WyslijNiepodpisanyDokumentZbiorczyResponse> WyslijNiepodpisanyDokumentZbiorczyAsync(WyslijNiepodpisanyDokumentZbiorczyRequest request);
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
    public enum PobierzUpoPytanieJezyk {
        
        /// <remarks/>
        de,
        
        /// <remarks/>
        en,
        
        /// <remarks/>
        pl,
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UslugiUBDClient : System.ServiceModel.ClientBase<UslugiUBD>, UslugiUBD {
        
        public UslugiUBDClient() {
        }
        
        public UslugiUBDClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public UslugiUBDClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UslugiUBDClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        public UslugiUBDClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WyslijDokumentZbiorczyResponse UslugiUBD.WyslijDokumentZbiorczy(WyslijDokumentZbiorczyRequest request) {
            return base.Channel.WyslijDokumentZbiorczy(request);
        }
        
        public DokumentOdpowiedz WyslijDokumentZbiorczy(DokumentPytanie WyslijDokumentZbiorczyPytanie) {
            WyslijDokumentZbiorczyRequest inValue = new WyslijDokumentZbiorczyRequest();
            inValue.WyslijDokumentZbiorczyPytanie = WyslijDokumentZbiorczyPytanie;
            WyslijDokumentZbiorczyResponse retVal = ((UslugiUBD)(this)).WyslijDokumentZbiorczy(inValue);
            return retVal.WyslijDokumentZbiorczyOdpowiedz;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WyslijDokumentZbiorczyResponse> UslugiUBD.WyslijDokumentZbiorczyAsync(WyslijDokumentZbiorczyRequest request) {
            return base.Channel.WyslijDokumentZbiorczyAsync(request);
        }
        
        public System.Threading.Tasks.Task<WyslijDokumentZbiorczyResponse> WyslijDokumentZbiorczyAsync(DokumentPytanie WyslijDokumentZbiorczyPytanie) {
            WyslijDokumentZbiorczyRequest inValue = new WyslijDokumentZbiorczyRequest();
            inValue.WyslijDokumentZbiorczyPytanie = WyslijDokumentZbiorczyPytanie;
            return ((UslugiUBD)(this)).WyslijDokumentZbiorczyAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PobierzUpoResponse UslugiUBD.PobierzUpo(PobierzUpoRequest request) {
            return base.Channel.PobierzUpo(request);
        }
        
        public PobierzUpoOdpowiedz PobierzUpo(PobierzUpoPytanie PobierzUpoPytanie) {
            PobierzUpoRequest inValue = new PobierzUpoRequest();
            inValue.PobierzUpoPytanie = PobierzUpoPytanie;
            PobierzUpoResponse retVal = ((UslugiUBD)(this)).PobierzUpo(inValue);
            return retVal.PobierzUpoOdpowiedz;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PobierzUpoResponse> UslugiUBD.PobierzUpoAsync(PobierzUpoRequest request) {
            return base.Channel.PobierzUpoAsync(request);
        }
        
        public System.Threading.Tasks.Task<PobierzUpoResponse> PobierzUpoAsync(PobierzUpoPytanie PobierzUpoPytanie) {
            PobierzUpoRequest inValue = new PobierzUpoRequest();
            inValue.PobierzUpoPytanie = PobierzUpoPytanie;
            return ((UslugiUBD)(this)).PobierzUpoAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WyslijNiepodpisanyDokumentZbiorczyResponse UslugiUBD.WyslijNiepodpisanyDokumentZbiorczy(WyslijNiepodpisanyDokumentZbiorczyRequest request) {
            return base.Channel.WyslijNiepodpisanyDokumentZbiorczy(request);
        }
        
        public DokumentOdpowiedz WyslijNiepodpisanyDokumentZbiorczy(DokumentPytanie WyslijNiepodpisanyDokumentZbiorczyPytanie) {
            WyslijNiepodpisanyDokumentZbiorczyRequest inValue = new WyslijNiepodpisanyDokumentZbiorczyRequest();
            inValue.WyslijNiepodpisanyDokumentZbiorczyPytanie = WyslijNiepodpisanyDokumentZbiorczyPytanie;
            WyslijNiepodpisanyDokumentZbiorczyResponse retVal = ((UslugiUBD)(this)).WyslijNiepodpisanyDokumentZbiorczy(inValue);
            return retVal.WyslijNiepodpisanyDokumentZbiorczyOdpowiedz;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WyslijNiepodpisanyDokumentZbiorczyResponse> UslugiUBD.WyslijNiepodpisanyDokumentZbiorczyAsync(WyslijNiepodpisanyDokumentZbiorczyRequest request) {
            return base.Channel.WyslijNiepodpisanyDokumentZbiorczyAsync(request);
        }
        
        public System.Threading.Tasks.Task<WyslijNiepodpisanyDokumentZbiorczyResponse> WyslijNiepodpisanyDokumentZbiorczyAsync(DokumentPytanie WyslijNiepodpisanyDokumentZbiorczyPytanie) {
            WyslijNiepodpisanyDokumentZbiorczyRequest inValue = new WyslijNiepodpisanyDokumentZbiorczyRequest();
            inValue.WyslijNiepodpisanyDokumentZbiorczyPytanie = WyslijNiepodpisanyDokumentZbiorczyPytanie;
            return ((UslugiUBD)(this)).WyslijNiepodpisanyDokumentZbiorczyAsync(inValue);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class WyslijDokumentZbiorczyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
        public Cynotra.e_DeklaracjeServiceReference.DokumentPytanie WyslijDokumentZbiorczyPytanie;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class WyslijDokumentZbiorczyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
        public Cynotra.e_DeklaracjeServiceReference.DokumentOdpowiedz WyslijDokumentZbiorczyOdpowiedz;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class PobierzUpoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
        public Cynotra.e_DeklaracjeServiceReference.PobierzUpoPytanie PobierzUpoPytanie;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class PobierzUpoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
        public Cynotra.e_DeklaracjeServiceReference.PobierzUpoOdpowiedz PobierzUpoOdpowiedz;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class WyslijNiepodpisanyDokumentZbiorczyRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
        public Cynotra.e_DeklaracjeServiceReference.DokumentPytanie WyslijNiepodpisanyDokumentZbiorczyPytanie;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class WyslijNiepodpisanyDokumentZbiorczyResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.mf.gov.pl/schematy/DI/UslugiUBD/2013/11/05")]
        public Cynotra.e_DeklaracjeServiceReference.DokumentOdpowiedz WyslijNiepodpisanyDokumentZbiorczyOdpowiedz;
    }
}
#pragma warning restore 1591
