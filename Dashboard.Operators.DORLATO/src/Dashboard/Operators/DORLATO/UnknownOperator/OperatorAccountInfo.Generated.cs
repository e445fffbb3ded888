/*
 * Supplies the heading and body of the account information panel through IOperatorAccountInfo. The
 * class is internal, so code outside the assembly cannot name it. That code sees the class only as
 * IOperatorAccountInfo, for example through OperatorConfig.AccountInfo in this namespace. Both
 * values are application-scoped strings, read from the config file or from the attribute defaults.
 */
namespace DashBoard.Operators.DORLATO.UnknownOperator {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class OperatorAccountInfo : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IOperatorAccountInfo {
        
        /// <summary>
        /// One synchronized instance, created when the type is initialised and returned by every
        /// call to Default.
        /// </summary>
        private static OperatorAccountInfo defaultInstance = ((OperatorAccountInfo)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorAccountInfo())));
        
        public static OperatorAccountInfo Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Plain French text returned as stored; the getter does no formatting.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Pour accéder à votre info conso et recharger votre ligne")]
        public string GroupHeader {
            get {
                return ((string)(this["GroupHeader"]));
            }
        }
        
        /// <summary>
        /// The value is WPF XAML for a StackPanel of three bulleted blocks, kept as a string. Its
        /// root declares the WPF presentation namespace, which a XAML parser needs to resolve
        /// StackPanel, BulletDecorator, Run and Hyperlink; removing it would make such parsing
        /// fail. Any edit in the config file must keep the value well-formed XML with balanced
        /// elements, because the getter hands the text on unchecked.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<StackPanel xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">\r\n  <BulletDecorator>\r\n    <BulletDecorator.Bullet>\r\n      <TextBlock Text=\"- \" />\r\n    </BulletDecorator.Bullet>\r\n    <TextBlock TextWrapping=\"Wrap\">\r\n      <Run Text=\"Sur le web cliquez :\" />\r\n      <Hyperlink NavigateUri=\"https://account.mobile-operator.example?cpid=Gestionnaire3G_lien_ici\">ici</Hyperlink>\r\n    </TextBlock>\r\n  </BulletDecorator>\r\n\r\n  <BulletDecorator Margin=\"0,4\">\r\n    <BulletDecorator.Bullet>\r\n      <TextBlock Text=\"- \" />\r\n    </BulletDecorator.Bullet>\r\n    <TextBlock TextWrapping=\"Wrap\">\r\n      <Run Text=\"Par téléphone en France métropolitaine (prix d’un appel local)\" />\r\n      <LineBreak />\r\n      <Run FontWeight=\"Bold\" Text=\"    > info conso\" />\r\n      <Run Text=\"au 06 0000 0100\" />\r\n      <LineBreak />\r\n      <Run FontWeight=\"Bold\" Text=\"    > rechargement\" />\r\n      <Run Text=\"au 0811 000 100\" />\r\n    </TextBlock>\r\n  </BulletDecorator>\r\n\r\n  <BulletDecorator>\r\n    <BulletDecorator.Bullet>\r\n      <TextBlock Text=\"- \" />\r\n    </BulletDecorator.Bullet>\r\n    <TextBlock TextWrapping=\"Wrap\">\r\n      <Run Text=\"Par téléphone depuis l'étranger (tarif local en vigueur)\" />\r\n      <LineBreak />\r\n      <Run FontWeight=\"Bold\" Text=\"    > info conso\"/>\r\n      <Run Text=\"au 0033 600000100\" />\r\n      <LineBreak />\r\n      <Run FontWeight=\"Bold\" Text=\"    > rechargement\"/>\r\n      <Run Text=\"au 0033 811000100\" />\r\n    </TextBlock>\r\n  </BulletDecorator>\r\n</StackPanel>")]
        public string GroupContent {
            get {
                return ((string)(this["GroupContent"]));
            }
        }
    }
}
