/*
 * Carries one server reply: the response text, an error string, and whether the instrument was
 * online.
 */
using System;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    /// <summary>
    /// Class to store the response to sending commands to Server
    /// </summary>
    public class EMFCommandResponse
    {
        private String m_ErrorString;
        private bool m_bInstOnline;
        private String m_ResponseString;

        /// <summary>
        /// ErrorString starts empty rather than null. Response is not set here, so it stays null
        /// until assigned.
        /// </summary>
        public EMFCommandResponse()
        {
            m_bInstOnline = false;
            m_ErrorString = String.Empty;            
        }
        public EMFCommandResponse(bool InstrOnlineArg)
        {
            m_bInstOnline = InstrOnlineArg;
            m_ErrorString = String.Empty;
        }

        public String ErrorString
        {
            get { return m_ErrorString; }
            set { m_ErrorString = value; }
        }
        public bool InstrumentOnline
        {
            get { return m_bInstOnline; }
            set { m_bInstOnline = value; }
        }
        public String Response
        {
            get { return m_ResponseString; }
            set { m_ResponseString = value; }
        }
        
    }
}
