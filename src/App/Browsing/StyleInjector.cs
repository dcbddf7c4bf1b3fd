/*
 * Keeps a list of URL-pattern styles. For each main-frame response whose URL matches one of them,
 * it attaches a filter that writes that style ahead of the body.
 */
using CefSharp;
using CefSharp.Handler;
using LanlaZa.DentalDesktop.WebBrowserApi.BrowserBehavior;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace App.Browsing
{
    internal class StyleInjector : ResourceRequestHandler, IStyleInjector
    {
        private readonly IList<StyleAddition> styleAdditions;

        public StyleInjector()
        {
            styleAdditions = new List<StyleAddition>();
        }

        public void Register(StyleAddition styleAddition)
        {
            // Duplicates are ignored; equality follows StyleAddition's own Equals. The list is
            // locked because the engine reads it on its resource thread.
            lock (styleAdditions)
            {
                if (styleAdditions.Contains(styleAddition))
                {
                    return;
                }

                styleAdditions.Add(styleAddition);
            }
        }

        protected override IResponseFilter GetResourceResponseFilter(
            IWebBrowser browserControl, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            // Responses for sub-frames are never filtered, so styles only reach top-level
            // documents.
            if (!frame.IsMain)
            {
                return null;
            }

            StyleAddition addition;
            lock (styleAdditions)
            {
                // Each Url is a regular expression tested unanchored against the request URL, in
                // registration order. The first match wins, so the pattern portal would match any
                // URL that contains that word.
                addition = styleAdditions.FirstOrDefault(x => Regex.Match(request.Url, x.Url).Success);
            }

            if (addition == null)
            {
                return null;
            }

            return new CssInjectionFilter(addition.Style);
        }
    }
}
