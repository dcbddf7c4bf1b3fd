namespace LanlaZa.DentalDesktop.EmbeddedBrowser {
    using LanlaZa.Globalization;
   
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [LanlaZa.Globalization.MultilanguageStrings("LanlaZa.Dental.DentalDesktop.Documentation.ResourceStrings")]
    internal class DocumentationStrings {
        
        public static string WeAreSorry = "We are sorry";

        public static string SomethingUnexpectedHappened = "Something unexpected happened. Please try again later. If the problem persists, please contact support.";

        public static string UnableToLoadFile = "We are unable to load the file. Please restart. If the problem persists, please contact support.";
    }
}
