// Stand-in for the host application's dock frame API: the fluent action button; see README.
using System;
using System.Windows.Input;
using LanlaZa.DentalDesktop.DockFrame.API.Common;

namespace LanlaZa.DentalDesktop.DockFrame.API.Actions.Fluent
{
    public interface IFluentActionButtonInfo : IActionButtonInfo
    {
        IFluentActionButtonInfo WithActionCommand(Action action);

        IFluentActionButtonInfo WithText(string text);
    }

    internal sealed class ActionButtonInfo : IFluentActionButtonInfo
    {
        public string Text { get; private set; }

        public ICommand ActionCommand { get; private set; }

        public IFluentActionButtonInfo WithActionCommand(Action action)
        {
            ActionCommand = new DelegateCommand(action);
            return this;
        }

        public IFluentActionButtonInfo WithText(string text)
        {
            Text = text;
            return this;
        }
    }
}
