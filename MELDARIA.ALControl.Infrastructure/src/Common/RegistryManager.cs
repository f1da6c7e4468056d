/*
 * Stores per-user application settings in the current user's registry hive: a working directory, a
 * network adapter's IPv4 address, and the main window's position, size and state. Each static
 * property opens the registry key again on every get or set, so nothing is cached in memory
 * between calls. Getters open the key read-only and return a default when the key or value is
 * missing or has the wrong type. Setters create the key when it does not exist yet. Registry
 * failures are swallowed inside each accessor, so callers only see an exception when a stored
 * window state is not an integer. The window values live in a MainWindow subkey below the main
 * key.
 */
using System;
using System.Net;
using Microsoft.Win32;

namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// Class for managing Registry data .
    /// </summary>
    public static class RegistryManager
    {
        // Defined KeyName for application .
        private const String CURRENT_DIRECTORY_NAME = "CurrentDirectory";
        /// <summary>
        /// Value name for the adapter address, stored as a DWORD that holds the four address bytes.
        /// </summary>
        private const String SELECTED_NIC = "SelectedNIC";

        /// <summary>
        /// These names are values under the MainWindow subkey, not under the main key.
        /// </summary>
        private const String WINDOW_TOP = "Top";
        private const String WINDOW_LEFT = "Left";
        private const String WINDOW_WIDTH = "Width";
        private const String WINDOW_HEIGHT = "Height";
        private const String WINDOW_STATE = "State";


        /// <summary>
        /// Get or Set CurrentDirectory from Registry .
        /// </summary>
        public static String CurrentDirectory
        {
            // Returns InfraConstant.CurrentDirectoryDefault when the key or value is absent.
            // OpenSubKey yields null for a missing key, and the exception that follows is
            // swallowed. GetValue's default argument covers a missing value.
            get
            {
                String currentDirectory = InfraConstant.CurrentDirectoryDefault;

                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL"))
                    {
                        // ToString lets any stored value kind come back as text.
                        currentDirectory = newKey.GetValue(CURRENT_DIRECTORY_NAME, currentDirectory).ToString();
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }

                return currentDirectory;
            }
            set
            {
                // Null or whitespace-only paths are never written. Calling the getter here costs
                // one registry read, so an unchanged path is not rewritten.
                if ((String.IsNullOrWhiteSpace(value)) ||
                    (CurrentDirectory == value))
                {
                    return;
                }

                try
                {
                    // CreateSubKey opens the key for writing and creates it on first use.
                    using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL"))
                    {
                        newKey.SetValue(CURRENT_DIRECTORY_NAME, value, RegistryValueKind.String);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }
            }
        }


        /// <summary>
        /// Get or Set SelectedNIC from Registry .
        /// </summary>
        public static IPAddress SelectedNIC
        {
            get
            {
                Int32 ipaddress = 0;

                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL"))
                    {
                        // The cast throws for a value not stored as an Int32, which leaves
                        // ipaddress at 0.
                        ipaddress = (Int32)newKey.GetValue(SELECTED_NIC, 0);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }

                return new IPAddress(BitConverter.GetBytes(ipaddress));
            }

            set
            {
                try 
                {
                    // Packs the four IPv4 address bytes into one Int32. A null value throws here,
                    // and nothing is written.
                    Int32 ipaddress = BitConverter.ToInt32((value.GetAddressBytes()), 0);

                    using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL"))
                    {
                        newKey.SetValue(SELECTED_NIC, ipaddress, RegistryValueKind.DWord);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }
            }
        }

        /// <summary>
        /// Main window position stored as an integer. The getter widens it to Double and returns 0
        /// when nothing is saved.
        /// </summary>
        public static Double WindowTop
        {
            get
            {
                Int32 windowTop = 0;

                try
                {
                    // A missing MainWindow subkey makes newKey null, so the exception is swallowed
                    // and 0 is returned.
                    using (RegistryKey newKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        windowTop = (Int32)newKey.GetValue(WINDOW_TOP, 0);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }

                return windowTop;
            }

            set 
            {
                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        // The Double is converted to a 32-bit integer to fit the DWORD kind, so a
                        // fractional position such as 100.6 is stored as 101. A value that cannot
                        // be converted throws, and the exception is swallowed.
                        newKey.SetValue(WINDOW_TOP, value, RegistryValueKind.DWord);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }
            }
        }

        /// <summary>
        /// Same storage and fallback rules as WindowTop, applied to the left edge.
        /// </summary>
        public static Double WindowLeft
        {
            get
            {
                Int32 windowLeft = 0;

                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        windowLeft = (Int32)newKey.GetValue(WINDOW_LEFT, 0);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }

                return windowLeft;
            }

            set
            {
                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        newKey.SetValue(WINDOW_LEFT, value, RegistryValueKind.DWord);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }
            }
        }

        /// <summary>
        /// Same storage and fallback rules as WindowTop, applied to the width.
        /// </summary>
        public static Double WindowWidth
        {
            get
            {
                Int32 windowWidth = 0;

                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        windowWidth = (Int32)newKey.GetValue(WINDOW_WIDTH, 0);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }

                return windowWidth;
            }

            set
            {
                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        newKey.SetValue(WINDOW_WIDTH, value, RegistryValueKind.DWord);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }
            }
        }

        /// <summary>
        /// Same storage and fallback rules as WindowTop, applied to the height.
        /// </summary>
        public static Double WindowHeight
        {
            get
            {
                Int32 windowHeight = 0;

                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        windowHeight = (Int32)newKey.GetValue(WINDOW_HEIGHT, 0);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }

                return windowHeight;
            }

            set
            {
                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        newKey.SetValue(WINDOW_HEIGHT, value, RegistryValueKind.DWord);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }
            }
        }

        /// <summary>
        /// Unlike the position and size, the state is written as a string value and parsed back
        /// into an integer on read.
        /// </summary>
        public static Int32 WindowState
        {
            get
            {
                String windowState = "0";

                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        // When the value is absent, GetValue returns the boxed integer 0. Casting
                        // that to String throws, so windowState keeps "0".
                        windowState = (String)newKey.GetValue(WINDOW_STATE, 0);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }

                // This parse sits outside the try. A stored string such as "2" gives 2, but text
                // that is not an integer throws to the caller.
                return Convert.ToInt32(windowState);
            }

            set
            {
                try
                {
                    using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\MELDARIA Corporation\\D8CONTROL\\MainWindow"))
                    {
                        // SetValue with the String kind stores the integer's text form, so 2 is
                        // saved as "2".
                        newKey.SetValue(WINDOW_STATE, value, RegistryValueKind.String);
                    }
                }
                catch
                {
                    // Nooooooooooooooooooooooooooooooooooooooooo Operation .
                }
            }
        }
    }
}
