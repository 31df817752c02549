/*
 * Menu entry bound to one Command: a click hands that command to the ICommandHandler given at
 * construction, and that handler's ExecuteCommand decides what happens. Text, command and handler
 * are set once in the constructor, and the command and handler properties are private, so they
 * can't be swapped later.
 */
using System.Windows.Forms;
using Cysaren.Utils;

namespace Cysaren.TreeSize
{
    public class CommandMenuItem : MenuItem
    {
        private Command m_Command;
        private ICommandHandler m_CommandHandler;

        public CommandMenuItem(string pText, Command pCommand, ICommandHandler pCommandHandler)
        {
            Text = pText;
            CurrentCommand = pCommand;
            CommandHandler = pCommandHandler;
            Click += ClickHandler;
        }

        private Command CurrentCommand
        {
            get { return m_Command; }
            set { m_Command = value; }
        }

        private ICommandHandler CommandHandler
        {
            get { return m_CommandHandler; }
            set { m_CommandHandler = value; }
        }

        private void ClickHandler(object sender, System.EventArgs e)
        {
            // The handler receives the command stored at construction; a click does nothing else.
            this.CommandHandler.ExecuteCommand(this.CurrentCommand);
        }
    }
}
