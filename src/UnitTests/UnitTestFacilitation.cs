/*
 * An error kind and callback signatures for reporting EMF control creation and removal, errors
 * carrying an extra object, and progress-bar updates.
 */
using System;
using System.Windows.Forms;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace.UnitTests
{
    public enum EMFErrorTypes
    {
        EMFValidityFailed
    }

    public delegate void EMFControlCreated(string e);
    public delegate void EMFControlRemoved(string e);
    public delegate void EMFError(string EMFName, EMFErrorTypes reason, Object objInfo);
    public delegate void ProgressBarUpdate(string EMFName, string argument, Object objInfo);

}
