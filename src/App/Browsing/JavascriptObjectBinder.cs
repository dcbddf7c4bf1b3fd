/*
 * Exposes a narrow binding API over the engine's JavaScript object repository and passes each call
 * straight through to it.
 */
using CefSharp;
using LanlaZa.DentalDesktop.WebBrowserApi;
using LanlaZa.DentalDesktop.WebBrowserApi.BrowserBehavior;
using System;

namespace App.Browsing
{
    internal class JavascriptObjectBinder : IJavascriptObjectBinder
    {
        private readonly IJavascriptObjectRepository javascriptObjectRepository;

        internal JavascriptObjectBinder(IJavascriptObjectRepository jsObjRepo)
        {
            // A null repository fails at construction, so both delegating methods can count on it
            // being present.
            javascriptObjectRepository = jsObjRepo != null ? jsObjRepo : throw new ArgumentNullException("javascriptObjectRepository");
        }


        public bool IsBound(string name)
        {
            return javascriptObjectRepository.IsBound(name);
        }

        /// <summary>
        /// isAsync defaults to false and is passed to the repository unchanged.
        /// </summary>
        public void Register(string name, object objectToBind, bool isAsync = false)
        {
            javascriptObjectRepository.Register(name, objectToBind, isAsync);
        }
    }
}
