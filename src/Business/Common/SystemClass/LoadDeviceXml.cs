/*
 * Holds the PLC device list read from XML/Device.xml. Each DeviceService element becomes a device
 * with its connection attributes, each nested Group becomes a named IO group, and each Device
 * inside a group becomes one titled IO address. The list is loaded once, when the static field is
 * first used, and is then shared for the life of the program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace AutoScale.Business.Common.SystemClass
{
    /// <summary>
    /// PLC设备：名称、IP、端口、站号及其IO分组
    /// </summary>
    public class DeviceService
    {
        public string Name;
        public string IP;
        public string Port;
        public string StationNo;
        public List<Group> listGroups = new List<Group>();
    }

    /// <summary>
    /// IO分组
    /// </summary>
    public class Group
    {
        public string Name;
        public List<Device> listDevices = new List<Device>();
    }

    /// <summary>
    /// 单个IO点
    /// </summary>
    public class Device
    {
        public string Title;
        public string IO_Address;
    }

    /// <summary>
    /// 读取程序目录下的XML/Device.xml
    /// </summary>
    public class LoadDeviceXml
    {
        /// <summary>
        /// If the file is missing or malformed, this initializer throws, and every later use of the
        /// class fails with TypeInitializationException.
        /// </summary>
        public static List<DeviceService> listDeviceServices = Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XML", "Device.xml"));

        private static List<DeviceService> Load(string file)
        {
            // A missing attribute becomes null through the string cast instead of throwing. Port
            // stays as text, so callers have to parse it.
            return XDocument.Load(file).Root.Elements("DeviceService").Select(s => new DeviceService
            {
                Name = (string)s.Attribute("Name"),
                IP = (string)s.Attribute("IP"),
                Port = (string)s.Attribute("Port"),
                StationNo = (string)s.Attribute("StationNo"),
                listGroups = s.Elements("Group").Select(g => new Group
                {
                    Name = (string)g.Attribute("Name"),
                    listDevices = g.Elements("Device").Select(d => new Device { Title = (string)d.Attribute("Title"), IO_Address = (string)d.Attribute("IO_Address") }).ToList()
                }).ToList()
            }).ToList();
        }
    }
}
