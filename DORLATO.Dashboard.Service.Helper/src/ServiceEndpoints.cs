namespace DORLATO
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using DORLATO.Dashboard.Service.Helper.Properties;

    /// <summary>
    /// Service binding
    /// </summary>
    internal static class ServiceEndpoints
    {
        /// <summary>
        /// The address2.
        /// </summary>
        private static Uri address2;

        /// <summary>
        /// The confidentiality.
        /// </summary>
        private static string confidentiality;

        /// <summary>
        /// The binding2.
        /// </summary>
        private static Binding binding2;

        /// <summary>
        /// The endpoint address2.
        /// </summary>
        private static EndpointAddress endpointAddress2;

        /// <summary>
        /// The address.
        /// </summary>
        private static Uri address;

        /// <summary>
        /// The aes confidentiality.
        /// </summary>
        private static string aesConfidentiality;

        /// <summary>
        /// The binding.
        /// </summary>
        private static Binding binding;

        /// <summary>
        /// The endpoint address.
        /// </summary>
        private static EndpointAddress endpointAddress;

        /// <summary>
        /// Initializes static members of the <see cref="ServiceEndpoints"/> class.
        /// </summary>
        static ServiceEndpoints()
        {
            Confidentiality = "CONFIDENTIALITY_KEY_PLACEHOLDER";
            AesConfidentiality = "CONFIDENTIALITY_KEY_PLACEHOLDER";
            ReadAddresses();
            // A setting changed at run time applies to the clients created afterwards.
            Settings.Default.PropertyChanged += (sender, e) => ReadAddresses();
        }

        /// <summary>
        /// Reads both addresses from the settings (by default the named pipes of the admin
        /// service); each binding follows its address's scheme.
        /// </summary>
        private static void ReadAddresses()
        {
            Address2 = new Uri(Settings.Default.AdminServiceAddress);
            Binding2 = CreateBinding(Address2);
            EndpointAddress2 = new EndpointAddress(Address2);

            Address = new Uri(Settings.Default.AdminServiceLimitedAddress);
            Binding = CreateBinding(Address);
            EndpointAddress = new EndpointAddress(Address);
        }

        /// <summary>
        /// net.pipe (the default), net.tcp or http, with no security: the service listens on
        /// this machine only.
        /// </summary>
        private static Binding CreateBinding(Uri address)
        {
            switch (address.Scheme)
            {
                case "http":
                    return new BasicHttpBinding();
                case "net.tcp":
                    return new NetTcpBinding(SecurityMode.None);
                default:
                    return new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            }
        }

        /// <summary>
        /// Gets the address2.
        /// </summary>
        internal static Uri Address2
        {
            get
            {
                return address2;
            }

            private set
            {
                address2 = value;
            }
        }

        /// <summary>
        /// Gets the confidentiality.
        /// </summary>
        internal static string Confidentiality
        {
            get
            {
                return confidentiality;
            }

            private set
            {
                confidentiality = value;
            }
        }

        /// <summary>
        /// Gets the binding2.
        /// </summary>
        internal static Binding Binding2
        {
            get
            {
                return binding2;
            }

            private set
            {
                binding2 = value;
            }
        }

        /// <summary>
        /// Gets the endpoint address2.
        /// </summary>
        internal static EndpointAddress EndpointAddress2
        {
            get
            {
                return endpointAddress2;
            }

            private set
            {
                endpointAddress2 = value;
            }
        }

        /// <summary>
        /// Gets the address.
        /// </summary>
        internal static Uri Address
        {
            get
            {
                return address;
            }

            private set
            {
                address = value;
            }
        }

        /// <summary>
        /// Gets the aes confidentiality.
        /// </summary>
        internal static string AesConfidentiality
        {
            get
            {
                return aesConfidentiality;
            }

            private set
            {
                aesConfidentiality = value;
            }
        }

        /// <summary>
        /// Gets the binding.
        /// </summary>
        internal static Binding Binding
        {
            get
            {
                return binding;
            }

            private set
            {
                binding = value;
            }
        }

        /// <summary>
        /// Gets the endpoint address.
        /// </summary>
        internal static EndpointAddress EndpointAddress
        {
            get
            {
                return endpointAddress;
            }

            private set
            {
                endpointAddress = value;
            }
        }
    }
}
