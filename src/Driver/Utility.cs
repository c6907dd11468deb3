using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Agilent.Analytical.GC7890
{
    /// <summary>
    /// Driver-wide helpers: XML (de)serialization of request and reply payloads, and the message
    /// pump fix for controls shown before the pump runs.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Reads an object of type T from its XmlSerializer form. A null or empty string gives
        /// default(T); malformed XML throws InvalidOperationException.
        /// </summary>
        public static T GetFromXml<T>(this string xml)
        {
            if (String.IsNullOrEmpty(xml))
                return default(T);
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Writes an object in its XmlSerializer form. Null gives an empty string.
        /// </summary>
        public static string PutToXml(this object obj)
        {
            if (obj == null)
                return String.Empty;
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Registers a timer on the control. A Forms timer only ticks once the message pump runs,
        /// so its first tick repaints the containing form, which may have missed its display
        /// message when it was shown too early.
        /// </summary>
        public static void FixControlMessageHandling(Control c)
        {
            if (c == null)
                return;
            Timer pumpCheck = new Timer();
            pumpCheck.Interval = 100;
            pumpCheck.Tick += delegate
            {
                pumpCheck.Stop();
                pumpCheck.Dispose();
                Control top = (Control)c.FindForm() ?? c;
                if (!top.IsDisposed)
                {
                    top.Invalidate(true);
                    top.Update();
                }
            };
            pumpCheck.Start();
        }
    }
}
