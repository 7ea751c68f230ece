/*
 * Editable copy of a logger's network settings (Ethernet, PPP dial-up, SNTP time server) that WPF
 * can bind to and change notifications can reach. It is filled from the three device-side objects,
 * edited through properties that raise PropertyChanged, and turned back into fresh device-side
 * objects by the three ConvertBack methods. A change to any property other than IsDirty marks the
 * object dirty, but only while something is subscribed to PropertyChanged.
 */
using System.ComponentModel;
using Belmeto.Logger.Communication;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public class IPackConfig : INotifyPropertyChanged
    {
        private string _StaticIP;
        private string _SubnetMask;
        private string _Gateway;
        private string _PrimaryDNS;
        private string _SecondaryDNS;
        private bool _EnableDHCP;
        private bool _BGAN;
        private string _DialNumber;
        private string _APN;
        private string _Pin;
        private string _Username;
        private string _Password;
        private string _SNTPServerName;
        /// <summary>
        /// Set by OnPropertyChanged after any other property changes; nothing here resets it,
        /// including the ConvertBack methods.
        /// </summary>
        private bool _IsDirty;

        public string StaticIP
        {
            get { return _StaticIP; }
            set
            {
                // Assigning the current value returns early, so no notification is raised and
                // IsDirty is not touched.
                if (_StaticIP == value) return;
                _StaticIP = value;
                OnPropertyChanged(nameof(StaticIP));
            }
        }

        public string SubnetMask
        {
            get { return _SubnetMask; }
            set
            {
                if (_SubnetMask == value) return;
                _SubnetMask = value;
                OnPropertyChanged(nameof(SubnetMask));
            }
        }

        public string Gateway
        {
            get { return _Gateway; }
            set
            {
                if (_Gateway == value) return;
                _Gateway = value;
                OnPropertyChanged(nameof(Gateway));
            }
        }

        public string PrimaryDNS
        {
            get { return _PrimaryDNS; }
            set
            {
                if (_PrimaryDNS == value) return;
                _PrimaryDNS = value;
                OnPropertyChanged(nameof(PrimaryDNS));
            }
        }

        public string SecondaryDNS
        {
            get { return _SecondaryDNS; }
            set
            {
                if (_SecondaryDNS == value) return;
                _SecondaryDNS = value;
                OnPropertyChanged(nameof(SecondaryDNS));
            }
        }

        public bool EnableDHCP
        {
            get { return _EnableDHCP; }
            set
            {
                if (_EnableDHCP == value) return;
                _EnableDHCP = value;
                OnPropertyChanged(nameof(EnableDHCP));
            }
        }

        public bool BGAN
        {
            get { return _BGAN; }
            set
            {
                if (_BGAN == value) return;
                _BGAN = value;
                OnPropertyChanged(nameof(BGAN));
            }
        }

        public string DialNumber
        {
            get { return _DialNumber; }
            set
            {
                if (_DialNumber == value) return;
                _DialNumber = value;
                OnPropertyChanged(nameof(DialNumber));
            }
        }

        public string Apn
        {
            get { return _APN; }
            set
            {
                if (_APN == value) return;
                _APN = value;
                OnPropertyChanged(nameof(Apn));
            }
        }

        public string Pin
        {
            get { return _Pin; }
            set
            {
                if (_Pin == value) return;
                _Pin = value;
                OnPropertyChanged(nameof(Pin));
            }
        }

        public string Username
        {
            get { return _Username; }
            set
            {
                if (_Username == value) return;
                _Username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        public string Password
        {
            get { return _Password; }
            set
            {
                if (_Password == value) return;
                _Password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public string SNTPServerName
        {
            get { return _SNTPServerName; }
            set
            {
                if (_SNTPServerName == value) return;
                _SNTPServerName = value;
                OnPropertyChanged(nameof(SNTPServerName));
            }
        }

        public bool IsDirty
        {
            get { return _IsDirty; }
            set
            {
                if (_IsDirty == value) return;
                _IsDirty = value;
                OnPropertyChanged(nameof(IsDirty));
            }
        }

        /// <summary>
        /// Reads Dns[0] and Dns[1], so the Ethernet object must carry at least two DNS entries. No
        /// handler can be attached yet while the constructor runs, so OnPropertyChanged returns
        /// early and a freshly loaded object starts with IsDirty false.
        /// </summary>
        public IPackConfig(EthernetInfo ethernet, PppInfo ppp, TimeServiceConfiguration timeServiceConfig)
        {
            StaticIP = ethernet.StaticIp;
            SubnetMask = ethernet.SubnetMask;
            Gateway = ethernet.Gateway;
            PrimaryDNS = ethernet.Dns[0];
            SecondaryDNS = ethernet.Dns[1];
            EnableDHCP = ethernet.EnableDhcp;
            BGAN = ethernet.Bgan;

            DialNumber = ppp.DialNumber;
            Apn = ppp.Apn;
            Pin = ppp.Pin;
            Username = ppp.Username;
            Password = ppp.Password;

            SNTPServerName = timeServiceConfig.SntpServer;
        }

        /// <summary>
        /// Leaves every string null and every flag false.
        /// </summary>
        public IPackConfig()
        {

        }

        /// <summary>
        /// Builds a new EthernetInfo from the current values. It writes into Dns[0] and Dns[1] of
        /// the new object, so that object must already hold a DNS array with at least two slots.
        /// </summary>
        internal EthernetInfo ConvertBackIPackEthernet()
        {
            EthernetInfo ethernet = new EthernetInfo();
            ethernet.Dns[0] = PrimaryDNS;
            ethernet.Dns[1] = SecondaryDNS;
            ethernet.StaticIp = StaticIP;
            ethernet.Gateway = Gateway;
            ethernet.SubnetMask = SubnetMask;
            ethernet.EnableDhcp = EnableDHCP;
            ethernet.Bgan = BGAN;
            return ethernet;
        }

        /// <summary>
        /// Returns a new PPP object holding the edited dial-up values; this instance is left
        /// unchanged.
        /// </summary>
        internal PppInfo ConvertBackPPP()
        {
            return new PppInfo()
            {
                DialNumber = DialNumber,
                Apn = Apn,
                Pin = Pin,
                Username = Username,
                Password = Password
            };
        }

        /// <summary>
        /// Only the SNTP server name is carried back; other time-service settings start at the new
        /// object's defaults.
        /// </summary>
        internal TimeServiceConfiguration ConvertBackTime()
        {
            return new TimeServiceConfiguration()
            {
                SntpServer = SNTPServerName
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers this returns before the dirty flag is set. Otherwise it raises the
        /// event, and any change other than IsDirty then sets IsDirty, which raises a second event.
        /// Example: changing Gateway on a clean object raises Gateway then IsDirty; a later change
        /// raises only its own event, because IsDirty is already true and its setter returns early.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

            if (propertyName != nameof(IsDirty)) IsDirty = true;
        }

    }
}
