/*
 * Wraps an array of EMF records, of any element type, or of EMF_ThresholdParameterArgs in a holder
 * whose one public array field is written as XML elements, so a whole list can travel as one
 * object. Each holder either starts with a null field or takes a shallow copy of a given array,
 * and hands that stored array out through List.
 */
using System;
using Agilent.Analytical.WS7890.Client;


namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// Holder class for EMF list
    /// => provided for easy
    /// => xml serialization of EMF list
    /// => by instrument controller
    /// </summary>
    [Serializable()]
    public class EMFListHolder
    {
        /// <summary>
        /// Kept public because XmlSerializer only reads and fills public writable members, and List
        /// has no setter.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        public EMF[] list;

        public EMFListHolder()
        {
            this.list = null;
        }

        public EMFListHolder(EMF[] list_arg)
        {
            if (null != list_arg)
            {
                // Resizing the still-null field allocates a fresh array, e.g. three slots for a
                // three-item argument; an empty argument gives an empty array, and a null one
                // leaves the field null.
                Array.Resize(ref this.list, list_arg.Length);
                Array.Copy(list_arg, this.list, list_arg.Length);
            }
        }

        /// <summary>
        /// Hands out the stored array itself, so callers can change its slots.
        /// </summary>
        public EMF[] List
        {
            get { return this.list; }
        }
    }

    /// <summary>
    /// Generic list holder
    /// </summary>
    public class ListHolder<T>
    {
        [System.Xml.Serialization.XmlElement]
        public T[] list;

        public ListHolder()
        {
            this.list = null;
        }

        public ListHolder(T[] list_arg)
        {
            if (null != list_arg)
            {
                Array.Resize(ref this.list, list_arg.Length);
                Array.Copy(list_arg, this.list, list_arg.Length);
            }
        }

        public T[] List
        {
            get { return this.list; }
        }
    }

    /// <summary>
    /// Optimized version for default Threshold Task
    /// requesting EMF_ThresholdParameterArgs
    /// by instrument controller
    /// </summary>
    public class EMF_ThresholdParameterArgsListHolder
    {
        [System.Xml.Serialization.XmlElement]
        public EMF_ThresholdParameterArgs[] m_list;

        public EMF_ThresholdParameterArgsListHolder()
        {
            this.m_list = null;
        }

        /// <summary>
        /// Constructor for EMF_ThresholdParameterArgsListHolder
        /// </summary>
        public EMF_ThresholdParameterArgsListHolder(EMF_ThresholdParameterArgs[] list_arg)
            : this()
        {
            // this() has already set m_list to null, so Resize allocates a new array here too.
            if (null != list_arg)
            {
                Array.Resize(ref this.m_list, list_arg.Length);
                Array.Copy(list_arg, this.m_list, list_arg.Length);
            }
        }

        public EMF_ThresholdParameterArgs[] List
        {
            get { return this.m_list; }
        }
    }
}
