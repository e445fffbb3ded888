namespace DashBoard.Operators.DORLATO.DORLATO {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class OperatorAccountInfo : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IOperatorAccountInfo {
        
        public OperatorAccountInfo() {
        }
        
        private static OperatorAccountInfo defaultInstance = ((OperatorAccountInfo)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorAccountInfo())));

        public static OperatorAccountInfo Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Pour accéder à votre info conso et recharger votre ligne")]
        public string GroupHeader {
            get {
                return ((string)(this["GroupHeader"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<StackPanel xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">\r\n  " +
            "<BulletDecorator>\r\n    <BulletDecorator.Bullet>\r\n      <TextBlock Text=\"- \" />\r\n   " +
            " </BulletDecorator.Bullet>\r\n    <TextBlock TextWrapping=\"Wrap\">\r\n      <Run Text=\"Sur" +
            " le web cliquez :\" />\r\n      <Hyperlink NavigateUri=\"https://internet3gplus.dorlato.example?" +
            "sfrcpid=Gestionnaire3G_lien_ici\">ici</Hyperlink>\r\n    </TextBlock>\r\n  </BulletDecora" +
            "tor>\r\n\r\n  <BulletDecorator Margin=\"0,4\">\r\n    <BulletDecorator.Bullet>\r\n      <Text" +
            "Block Text=\"- \" />\r\n    </BulletDecorator.Bullet>\r\n    <TextBlock TextWrapping=\"Wrap\">" +
            "\r\n      <Run Text=\"Par téléphone en France métropolitaine (prix d’un appel local)\" />" +
            "\r\n      <LineBreak />\r\n      <Run FontWeight=\"Bold\" Text=\"    > info conso\" />\r\n  " +
            "    <Run Text=\"au 06 0000 0001\" />\r\n      <LineBreak />\r\n      <Run FontWeight=\"Bold" +
            "\" Text=\"    > rechargement\" />\r\n      <Run Text=\"au 0811 000 002\" />\r\n    </TextBlo" +
            "ck>\r\n  </BulletDecorator>\r\n\r\n  <BulletDecorator>\r\n    <BulletDecorator.Bullet>\r\n   " +
            "   <TextBlock Text=\"- \" />\r\n    </BulletDecorator.Bullet>\r\n    <TextBlock TextWrapping" +
            "=\"Wrap\">\r\n      <Run Text=\"Par téléphone depuis l\'étranger (tarif local en vigueur)\" " +
            "/>\r\n      <LineBreak />\r\n      <Run FontWeight=\"Bold\" Text=\"    > info conso\"/>\r\n  " +
            "    <Run Text=\"au 0033 600000001\" />\r\n      <LineBreak />\r\n      <Run FontWeight=\"Bold" +
            "\" Text=\"    > rechargement\"/>\r\n      <Run Text=\"au 0033 811000002\" />\r\n    </TextBloc" +
            "k>\r\n  </BulletDecorator>\r\n</StackPanel>")]
        public string GroupContent {
            get {
                return ((string)(this["GroupContent"]));
            }
        }
    }
}
