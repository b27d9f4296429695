namespace Calvirix.Hipaa.App
{
    /// <summary>
    /// Customers with their own normalized (R2) layouts; General is the product's own R3 output.
    /// </summary>
    public enum HipaaCustomer
    {
        General,
        NotSet,
        Alvatra,
        ACI,
        AMETHYST,
        BellaDex,
        BRAROTRA,
        BRAVARIX,
        BridaBex,
        Calvirix,
        ConsumerDirect,
        CYVIREL_NewFormat,
        CYVIREL_OldFormat,
        DranoNix,
        EldeRo,
        EYECARE,
        GARVETRO,
        Garvivik,
        INTERCEDE,
        LANRIVAN,
        NORDELOR,
        OBRAREN,
        PELBEREL,
        QUABERIA,
        Ralberen,
        RUBICON,
        SydaDex,
        SyteRex,
        TalsaTor,
        TelnoNor,
        TorroLix,
        VALNENIX,
        VALRITIA,
        VELMERA,
        Wellness,
        禾大
    }

    /// <summary>
    /// The customer this build converts for; it picks the customer layouts of the normalized formats.
    /// </summary>
    public static class MyCustomer
    {
        public static HipaaCustomer Company { get; set; } = HipaaCustomer.General;
    }
}
