/*
 * Declares a lookup that maps a URI to button information.
 */
using System;
using LanlaZa.DentalDesktop.DockFrame.API.Actions;

namespace App.Browsing
{
    internal interface IButtonInfoProvider
    {
        IButtonInfo GetButtonInfo(Uri uri);
    }
}
