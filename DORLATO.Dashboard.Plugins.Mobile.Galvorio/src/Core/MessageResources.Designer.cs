namespace Core {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal sealed class MessageResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MessageResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringLookup.DecodeString(1767625319), typeof(MessageResources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        internal static global::System.Globalization.CultureInfo GetResourceCulture() {
            return resourceCulture;
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classes de ressource fortement typée.
        /// </summary>
        internal static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
            resourceCulture = value;
        }
        
        private static string GetText(int key) {
            return GetResourceManager().GetString(StringLookup.DecodeString(key), resourceCulture);
        }
        
        internal static string MessageText001() { return GetText(1767625277); }
        internal static string MessageText002() { return GetText(1767625266); }
        internal static string MessageText003() { return GetText(1767625415); }
        internal static string MessageText004() { return GetText(1767625428); }
        internal static string MessageText005() { return GetText(1767625449); }
        internal static string MessageText006() { return GetText(1767625470); }
        internal static string MessageText007() { return GetText(1767625459); }
        internal static string MessageText008() { return GetText(1767625344); }
        internal static string MessageText009() { return GetText(1767625365); }
        internal static string MessageText010() { return GetText(1767625386); }
        internal static string MessageText011() { return GetText(1767625407); }
        internal static string MessageText012() { return GetText(1767625548); }
        internal static string MessageText013() { return GetText(1767625537); }
        internal static string MessageText014() { return GetText(1767625558); }
        internal static string MessageText015() { return GetText(1767625579); }
        internal static string MessageText016() { return GetText(1767625592); }
        internal static string MessageText017() { return GetText(1767625485); }
        internal static string MessageText018() { return GetText(1767625474); }
        internal static string MessageText019() { return GetText(1767625495); }
        internal static string MessageText020() { return GetText(1767625508); }
        internal static string MessageText021() { return GetText(1767625529); }
        internal static string MessageText022() { return GetText(1767625678); }
        internal static string MessageText023() { return GetText(1767625667); }
        internal static string MessageText024() { return GetText(1767625680); }
        internal static string MessageText025() { return GetText(1767625701); }
        internal static string MessageText026() { return GetText(1767625722); }
        internal static string MessageText027() { return GetText(1767625615); }
        internal static string MessageText028() { return GetText(1767625628); }
        internal static string MessageText029() { return GetText(1767625617); }
        internal static string MessageText030() { return GetText(1767625638); }
        internal static string MessageText031() { return GetText(1767625659); }
        internal static string MessageText032() { return GetText(1767625800); }
        internal static string MessageText033() { return GetText(1767625821); }
        internal static string MessageText034() { return GetText(1767625810); }
        internal static string MessageText035() { return GetText(1767625831); }
        internal static string MessageText036() { return GetText(1767625844); }
        internal static string MessageText037() { return GetText(1767625737); }
        internal static string MessageText038() { return GetText(1767625758); }
        internal static string MessageText039() { return GetText(1767625747); }
        internal static string MessageText040() { return GetText(1767625760); }
        internal static string MessageText041() { return GetText(1767625781); }
        internal static string MessageText042() { return GetText(1767625930); }
        internal static string MessageText043() { return GetText(1767625951); }
        internal static string MessageText044() { return GetText(1767625964); }
        internal static string MessageText045() { return GetText(1767625953); }
        internal static string MessageText046() { return GetText(1767625974); }
        internal static string MessageText047() { return GetText(1767625867); }
        internal static string MessageText048() { return GetText(1767625880); }
        internal static string MessageText049() { return GetText(1767625901); }
        internal static string MessageText050() { return GetText(1767625890); }
        internal static string MessageText051() { return GetText(1767625911); }
        internal static string MessageText052() { return GetText(1767626052); }
        internal static string MessageText053() { return GetText(1767626073); }
        internal static string MessageText054() { return GetText(1767626094); }
        internal static string MessageText055() { return GetText(1767626083); }
        internal static string MessageText056() { return GetText(1767626096); }
        internal static string MessageText057() { return GetText(1767625989); }
        internal static string MessageText058() { return GetText(1767626010); }
        internal static string MessageText059() { return GetText(1767626031); }
        internal static string MessageText060() { return GetText(1767626044); }
        internal static string MessageText061() { return GetText(1767626033); }
        internal static string MessageText062() { return GetText(1767626182); }
        internal static string MessageText063() { return GetText(1767626203); }
        internal static string MessageText064() { return GetText(1767626216); }
        internal static string MessageText065() { return GetText(1767626237); }
        internal static string MessageText066() { return GetText(1767626226); }
        internal static string MessageText067() { return GetText(1767626119); }
        internal static string MessageText068() { return GetText(1767626132); }
        internal static string MessageText069() { return GetText(1767626153); }
        internal static string MessageText070() { return GetText(1767626174); }
        internal static string MessageText071() { return GetText(1767626163); }
        internal static string MessageText072() { return GetText(1767626304); }
        internal static string MessageText073() { return GetText(1767626325); }
        internal static string MessageText074() { return GetText(1767626346); }
        internal static string MessageText075() { return GetText(1767626367); }
        internal static string MessageText076() { return GetText(1767626252); }
        internal static string MessageText077() { return GetText(1767626241); }
        internal static string MessageText078() { return GetText(1767626262); }
        internal static string MessageText079() { return GetText(1767626283); }
        internal static string MessageText080() { return GetText(1767626296); }
        internal static string MessageText081() { return GetText(1767626445); }
        internal static string MessageText082() { return GetText(1767626434); }
        internal static string MessageText083() { return GetText(1767626455); }
        internal static string MessageText084() { return GetText(1767626468); }
        internal static string MessageText085() { return GetText(1767626489); }
        internal static string MessageText086() { return GetText(1767626382); }
        internal static string MessageText087() { return GetText(1767626371); }
        internal static string MessageText088() { return GetText(1767626384); }
        internal static string MessageText089() { return GetText(1767626405); }
        internal static string MessageText090() { return GetText(1767626426); }
        internal static string MessageText091() { return GetText(1767626575); }
        internal static string MessageText092() { return GetText(1767626588); }
        internal static string MessageText093() { return GetText(1767626577); }
        internal static string MessageText094() { return GetText(1767626598); }
        internal static string MessageText095() { return GetText(1767626619); }
        internal static string MessageText096() { return GetText(1767626504); }
        internal static string MessageText097() { return GetText(1767626525); }
        internal static string MessageText098() { return GetText(1767626514); }
        internal static string MessageText099() { return GetText(1767626535); }
        internal static string MessageText100() { return GetText(1767626548); }
        internal static string MessageText101() { return GetText(1767626697); }
        internal static string MessageText102() { return GetText(1767626718); }
        internal static string MessageText103() { return GetText(1767626707); }
        internal static string MessageText104() { return GetText(1767626720); }
        internal static string MessageText105() { return GetText(1767626741); }
        internal static string MessageText106() { return GetText(1767626634); }
        internal static string MessageText107() { return GetText(1767626655); }
        internal static string MessageText108() { return GetText(1767626668); }
        internal static string MessageText109() { return GetText(1767626657); }
        internal static string MessageText110() { return GetText(1767626678); }
        internal static string MessageText111() { return GetText(1767626827); }
        internal static string MessageText112() { return GetText(1767626840); }
        internal static string MessageText113() { return GetText(1767626861); }
        internal static string MessageText114() { return GetText(1767626850); }
        internal static string MessageText115() { return GetText(1767626871); }
        internal static string MessageText116() { return GetText(1767626756); }
        internal static string MessageText117() { return GetText(1767626777); }
        internal static string MessageText118() { return GetText(1767626798); }
        internal static string MessageText119() { return GetText(1767626787); }
        internal static string MessageText120() { return GetText(1767626800); }
        internal static string MessageText121() { return GetText(1767626949); }
        internal static string MessageText122() { return GetText(1767626970); }
        internal static string MessageText123() { return GetText(1767626991); }
        internal static string MessageText124() { return GetText(1767627004); }
        internal static string MessageText125() { return GetText(1767626993); }
        internal static string MessageText126() { return GetText(1767626886); }
        internal static string MessageText127() { return GetText(1767626907); }
        internal static string MessageText128() { return GetText(1767626920); }
        internal static string MessageText129() { return GetText(1767626941); }
        internal static string MessageText130() { return GetText(1767626930); }
        
        internal static long GetLongResource() {
            object obj = GetResourceManager().GetObject(StringLookup.DecodeString(1767627079), resourceCulture);
            return ((long)(obj));
        }
    }
}
