namespace LanlaZa.DentalDesktop.EmbeddedBrowser {
    using LanlaZa.Globalization;

    [LanlaZa.Globalization.MultilanguageStrings("LanlaZa.Platforms.Aora.Strings")]
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    internal class Strings {
        
        public static string Print = "Print";

        public static string CaseCanNotBePrintedTitle = "No printer available";

        public static string CaseCanNotBePrintedMessage = "In order to print the Order Form, go to \"Devices and Printers\" in the Windows Control Panel and select a default printer." + System.Environment.NewLine + System.Environment.NewLine + "Do you want to select a printer now?";
    }
}
