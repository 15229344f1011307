/*
 * Pairs a display name with a command for binding and rejects a null command; the name goes
 * through the DisplayName setter of ViewModelBase.
 */
using System;
using System.Windows.Input;

namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public class CommandViewModelBase : ViewModelBase
    {
        public CommandViewModelBase(string displayName, ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            this.DisplayName = displayName;
            this.Command = command;
        }

        public ICommand Command { get; private set; }
    }
}
