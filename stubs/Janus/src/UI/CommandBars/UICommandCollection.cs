// Stand-in for the Janus WinForms suite (Janus.Windows.UI.CommandBars); not the real product.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>A list of commands; its owner is told when it changes.</summary>
    public class UICommandCollection : IEnumerable<UICommand>
    {
        private readonly List<UICommand> m_Commands = new List<UICommand>();
        private readonly Action m_Changed;

        internal UICommandCollection(Action changed)
        {
            m_Changed = changed;
        }

        /// <summary>Gets the number of commands.</summary>
        public int Count
        {
            get { return m_Commands.Count; }
        }

        /// <summary>Gets a command by position.</summary>
        public UICommand this[int index]
        {
            get { return m_Commands[index]; }
        }

        /// <summary>Gets a command by key, or null.</summary>
        public UICommand this[string key]
        {
            get { return m_Commands.Find(command => command.Key == key); }
        }

        /// <summary>Adds a command.</summary>
        public UICommand Add(UICommand command)
        {
            m_Commands.Add(command);
            Changed();
            return command;
        }

        /// <summary>Adds every command of an array.</summary>
        public void AddRange(UICommand[] commands)
        {
            m_Commands.AddRange(commands);
            Changed();
        }

        /// <summary>Inserts a command at a position.</summary>
        public void Insert(int index, UICommand command)
        {
            m_Commands.Insert(index, command);
            Changed();
        }

        /// <summary>Removes a command.</summary>
        public void Remove(UICommand command)
        {
            if (m_Commands.Remove(command))
            {
                Changed();
            }
        }

        /// <summary>Removes every command.</summary>
        public void Clear()
        {
            m_Commands.Clear();
            Changed();
        }

        /// <summary>Gets whether a command with the key exists.</summary>
        public bool Contains(string key)
        {
            return this[key] != null;
        }

        /// <inheritdoc />
        public IEnumerator<UICommand> GetEnumerator()
        {
            return m_Commands.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Changed()
        {
            if (m_Changed != null)
            {
                m_Changed();
            }
        }
    }
}
