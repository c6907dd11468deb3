/*
 * Lets driver code report EMF errors, threshold crossings, and control creation or removal to test
 * subscribers through static events. Every raiser is active only in DEBUG builds.
 */
using System;
using System.Diagnostics;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace.UnitTests
{
    public class UnitTestHelper
    {
        private static Object m_objLock = new object();
        
        public static event ProgressBarUpdate EMFThrshldCrossEvent;
        public static event EMFError EMFErrorReportedEvent;
        public static event EMFControlCreated EMFControlCreatedEvent;
        public static event EMFControlRemoved EMFControlRemovedEvent;

        /// <summary>
        /// Because of Conditional, calls from code built without the DEBUG symbol are left out,
        /// along with the evaluation of their arguments. The lock makes this raiser and the
        /// threshold raiser run one at a time, handlers included.
        /// </summary>
        [Conditional("DEBUG")]
        public static void raiseEMFErrorReportedEvent(string EMFNameArg, EMFErrorTypes reasonArg, object objInfoArg)
        {
            lock (m_objLock)
            {
                if (EMFErrorReportedEvent != null)
                {                   
                    EMFErrorReportedEvent(EMFNameArg, reasonArg, objInfoArg);
                }
            }
        }

        /// <summary>
        /// The threshold event always receives null as its third argument.
        /// </summary>
        [Conditional("DEBUG")]
        public static void raiseEMFThrshldCrossEvent(string EMFNameArg, string ThresholdTypeArg)
        {
            lock (m_objLock)
            {
                if (EMFThrshldCrossEvent != null)
                {
                    EMFThrshldCrossEvent(EMFNameArg, ThresholdTypeArg, null);
                }
            }
        }

        /// <summary>
        /// Unlike the two raisers above, this one and the removal raiser take no lock.
        /// </summary>
        [Conditional("DEBUG")]
        public static void raiseEMFControlCreatedEvent(string e)
        {
            if (EMFControlCreatedEvent != null)
            {
                EMFControlCreatedEvent(e);
            }
        }

        [Conditional("DEBUG")]
        public static void raiseEMFControlRemovedEvent(string e)
        {
            if (EMFControlRemovedEvent != null)
            {
                EMFControlRemovedEvent(e);
            }
        }
    }
}
