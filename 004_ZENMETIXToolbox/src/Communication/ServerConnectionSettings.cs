/*
 * Describes one client connection by device name, client type and a linking flag, and sorts and
 * compares those descriptions. ToString yields only the device name, and CompareTo, Equals,
 * GetHashCode and every operator are built on that string, so ClientType and DisableComLinking
 * never affect equality or order. IsClientName matches names without regard to case, while
 * equality and sorting are ordinal and case-sensitive.
 */
using System;
using ZENMETIX.Toolbox.BMS.Types;
using ZENMETIX.Toolbox.Data.Extensions;

namespace ZENMETIX.Toolbox.Communication
{
    [Serializable]
    public class ServerConnectionSettings:IComparable<ServerConnectionSettings>, IComparable
    {
        /// <summary>
        /// With DeviceName as the only argument, the serial string holds the name and nothing else.
        /// </summary>
        private const string SerialFormatString = "{0}";

        /// <summary>
        /// Client Name Of The Device
        /// </summary>
        public string DeviceName { get;  }

        public bool DisableComLinking { get;  }
        
        /// <summary>
        /// Client Type Connected
        /// </summary>
        public ZenmetixClientType ClientType { get;  }

        /// <summary>
        /// Choose HostType Main/Backup
        /// </summary>
        public enum HostType
        {
            /// <summary>
            /// Main Host Host 
            /// </summary>
            Main = 0,

            /// <summary>
            /// Backup Host
            /// </summary>
            Backup = 100
        }

        /// <summary>
        /// if the string are equal
        /// </summary>
        public bool IsClientName(string clientName)
        {
            // If either name fails the IsNullOrEmpty check, the result is false, so two unnamed
            // settings never match.
            if (clientName.IsNullOrEmpty() || DeviceName.IsNullOrEmpty())
            { return false; }

            // For example, "Panel1" and "panel1" match here, yet CompareTo gives a nonzero result
            // for them.
            return DeviceName.ToLowerInvariant() == clientName.ToLowerInvariant();
        }

        /// <summary>
        /// DeviceName stays null with this constructor, since it is only assigned in the other one.
        /// </summary>
        public ServerConnectionSettings()
        {
            DisableComLinking = false;
            ClientType = ZenmetixClientType.VNET_CT_SMART_CE;
        }

        /// <summary>
        /// The chain to this() applies the default client type and flag before the name is set.
        /// </summary>
        public ServerConnectionSettings(string deviceName):this()
        {
                DeviceName = deviceName;
        }

        public bool Identical(ServerConnectionSettings other)
        {
            if (other == null)
            { return false; }

            return ToString() == other.ToString();
        }

        public int CompareTo(ServerConnectionSettings other)
        {
            // The cast to object checks the reference, so the overloaded == is not called here.
            if ((object)other == null)
            { return 1; }

            return string.CompareOrdinal(ToString(), other.ToString());
        }

        public int CompareTo(object obj)
        {
            // Any object that is not a ServerConnectionSettings becomes null here and so compares
            // greater, giving 1.
            return CompareTo((obj as ServerConnectionSettings));
        }

        #region operators

        public override bool Equals(object obj)
        {
            return CompareTo(obj) == 0;
        }

        protected bool Equals(ServerConnectionSettings other)
        {
            return CompareTo(other) == 0;
        }
        
        /// <summary>
        /// The hash comes from the same string that Equals compares, so equal objects hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(SerialFormatString,
                DeviceName);
        }

        public static bool operator ==(ServerConnectionSettings left, ServerConnectionSettings right)
        {
            // If left is null, the result is true only when right is also null.
            return ((object)left != null) ? left.Equals(right) : ((object)right == null);
        }

        public static bool operator >(ServerConnectionSettings left, ServerConnectionSettings right)
        {
            // Left must not be null, since CompareTo is called on it; the same holds for the other
            // relational operators.
            return left.CompareTo(right) > 0;
        }

        public static bool operator <(ServerConnectionSettings left, ServerConnectionSettings right)
        {
            return left.CompareTo(right) < 0;
        }
        
        public static bool operator >=(ServerConnectionSettings left, ServerConnectionSettings right)
        {
            return left.CompareTo(right) >= 0;
        }

        public static bool operator <=(ServerConnectionSettings left, ServerConnectionSettings right)
        {
            return left.CompareTo(right) <= 0;
        }

        public static bool operator !=(ServerConnectionSettings left, ServerConnectionSettings right)
        {
            return !(left == right);
        }
        #endregion
    }
}
