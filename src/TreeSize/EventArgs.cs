using System;



namespace Cysaren.TreeSize
{
    /// <summary>
    /// Event arguments for any TreeSize event handler.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        /// <summary>
        /// Holds one value of any type; SingleThread puts its referenced object here.
        /// </summary>
        private T m_ReferencedObject;


        /// <summary>
        /// Event argument for a single object instance.
        /// </summary>
        public T ReferencedObject
        {
            get { return m_ReferencedObject; }
            set { m_ReferencedObject = value; }
        }
    }
}
