// Stand-in for System.Management, built only where the OS is not Windows: WMI is Windows', and
// Mono's ManagementClass throws. Only the members InitComPort calls; "Win32_SerialPort" lists the
// serial ports attached, here the stand-in instrument's and its other adapters', as
// "<device name> (<port>)".
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementClass
    {
        string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public List<ManagementObject> GetInstances()
        {
            List<ManagementObject> ports = new List<ManagementObject>();
            StandIn.Instrument attached = StandIn.Instrument.Current;
            if (path == "Win32_SerialPort" && attached != null)
            {
                List<string> names = new List<string> { attached.PortName };
                names.AddRange(attached.OtherPorts);
                foreach (string name in names)
                {
                    ManagementObject port = new ManagementObject();
                    port.properties["Caption"] = attached.DeviceName + " (" + name + ")";
                    port.properties["DeviceID"] = name;
                    ports.Add(port);
                }
            }
            return ports;
        }
    }

    public class ManagementObject
    {
        internal Dictionary<string, object> properties = new Dictionary<string, object>();

        public object GetPropertyValue(string propertyName)
        {
            return properties[propertyName];
        }
    }
}
