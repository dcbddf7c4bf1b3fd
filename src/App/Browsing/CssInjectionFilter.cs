/*
 * Prepends a fixed CSS string, encoded as UTF-8, to a response body as the browser engine streams
 * it through. The first Filter call that has input writes only the style and consumes no input.
 * Later calls copy input to output in chunks no larger than the output buffer.
 */
using CefSharp;
using System;
using System.IO;
using System.Text;

namespace App.Browsing
{
    internal sealed class CssInjectionFilter : IResponseFilter, IDisposable
    {
        private readonly string cssStyle;

        private bool headerWritten;

        public CssInjectionFilter(string css)
        {
            if (string.IsNullOrEmpty(css))
            {
                throw new ArgumentException("css parameter should not be null or empty.");
            }

            cssStyle = css;
        }

        bool IResponseFilter.InitFilter()
        {
            //We will write some text out in the filter
            //so no need to initialize anything further.
            return true;
        }

        public FilterStatus Filter(Stream dataIn, out long dataInRead, Stream dataOut, out long dataOutWritten)
        {
            if (dataIn == null)
            {
                dataInRead = 0L;
                dataOutWritten = 0L;
                return FilterStatus.Done;
            }
            // Setting dataInRead to zero leaves the input unconsumed, so the same body bytes come
            // back on the next call while the style goes out first.
            if (headerWritten == false)
            {
                dataInRead = 0L;
                var head = Encoding.UTF8.GetBytes(cssStyle);
                dataOutWritten = Math.Min(head.Length, dataOut.Length);
                dataOut.Write(head, 0, (int)dataOutWritten);
                headerWritten = true;
                return FilterStatus.NeedMoreData;
            }
            //We have wtritten out the style we need so continue
            //and just copy out rest of the stream.
            dataInRead = Math.Min(dataIn.Length, dataOut.Length);
            dataOutWritten = dataInRead;
            var bufferData = new byte[dataInRead];
            dataIn.Read(bufferData, 0, bufferData.Length);
            dataOut.Write(bufferData, 0, (int)dataOutWritten);
            if (dataInRead < dataIn.Length)
            {
                return FilterStatus.NeedMoreData;
            }
            return FilterStatus.Done;
        }

        void IDisposable.Dispose()
        {
        }
    }
}
