/*
 * Reads plugin registration data from HKEY_LOCAL_MACHINE\Software\<Manufacturer>\BELRAVEL, where
 * each subkey is one plugin holding optional Version, Path and InstallDate values. PluginManager
 * turns a subkey into a PluginInformation, and the list overload does so for every subkey.
 * PluginVersion parses a dotted version string into three integers and compares versions field by
 * field.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL {
    public static class PluginManager {

        private static string _Manufacturer = null;
        /// <summary>
        /// Falls back to "Torrilix" when unset or empty, so the registry path is never built with
        /// an empty manufacturer segment.
        /// </summary>
        public static string Manufacturer {
            get {
                if (_Manufacturer == null || _Manufacturer.Equals(string.Empty))
                    return "Torrilix";
                else
                    return PluginManager._Manufacturer;
            }
            set { _Manufacturer = value; }
        }

        public static List<PluginInformation> GetPluginInformation() {
            List<PluginInformation> PInfos = new List<PluginInformation>();

            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\" + PluginManager.Manufacturer + "\\BELRAVEL");
            // A missing root key yields an empty list rather than null.
            if (rk == null) return PInfos;
            foreach (string keyname in rk.GetSubKeyNames()) {
                PInfos.Add(PluginManager.GetPluginInformation(keyname));
            }
            rk.Close();

            return PInfos;
        }

        public static PluginInformation GetPluginInformation(string Name) {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\" + PluginManager.Manufacturer + "\\BELRAVEL\\" + Name);
            // Returns null when the plugin's subkey does not exist; absent Version or Path values
            // stay null.
            if (rk == null) return null;

            PluginInformation PInfo = new PluginInformation();

            if (rk.GetValue("Version") != null)
                PInfo.Version = new PluginVersion(rk.GetValue("Version").ToString());
            if( rk.GetValue("Path") != null)
                PInfo.Path = rk.GetValue("Path").ToString();

            if (rk.GetValue("InstallDate") != null) {
                // DateTime.Parse uses the current culture; an unparsable or missing date becomes
                // DateTime.MinValue.
                try { PInfo.InstallDate = DateTime.Parse(rk.GetValue("InstallDate").ToString()); }
                catch { PInfo.InstallDate = DateTime.MinValue; }
            }
            else { PInfo.InstallDate = DateTime.MinValue; }

            PInfo.Name = Name;
            rk.Close();

            return PInfo;
        }
        

    }

    public class PluginInformation {
        public string Name { get; set; }
        public PluginVersion Version { get; set; }
        public string Path { get; set; }
        public DateTime InstallDate { get; set; }
    }

    public class PluginVersion {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Built { get; set; }

        public PluginVersion(string Version) {
            string[] v = Version.Split(new char[] { '.' });

            if (v.Length >= 1) this.Major = Convert.ToInt32(v[0]); else this.Major = 0;
            if (v.Length >= 2) this.Minor = Convert.ToInt32(v[1]); else this.Minor = 0;
            if (v.Length >= 3) this.Built = Convert.ToInt32(v[2]); else this.Built = 0;
        }

        public bool IsGreaterThan(string Version) { return this.IsGreaterThan(new PluginVersion(Version)); }
        public bool IsGreaterThan(PluginVersion Version) { return this.IsGreaterThan(Version.Major, Version.Minor, Version.Built); }
        /// <summary>
        /// Compares Major, then Minor, then Built, deciding at the first field that differs: 2.0.0
        /// against 1.9.9 is greater at Major, while 1.2.3 against 1.2.3 gives false.
        /// </summary>
        public bool IsGreaterThan(int Major, int Minor, int Built) {
            if (this.Major > Major) {
                return true;
            }
            if (this.Major == Major) {
                if (this.Minor > Minor) {
                    return true;
                }
                if (this.Minor == Minor) {
                    if (this.Built > Built) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsSmallerThan(string Version) { return this.IsSmallerThan(new PluginVersion(Version)); }
        public bool IsSmallerThan(PluginVersion Version) { return this.IsSmallerThan(Version.Major, Version.Minor, Version.Built); }
        /// <summary>
        /// Mirror of IsGreaterThan: 1.2.3 against 1.3.0 is smaller at Minor, and equal versions
        /// give false.
        /// </summary>
        public bool IsSmallerThan(int Major, int Minor, int Built) {
            if (this.Major < Major) {
                return true;
            }
            if (this.Major == Major) {
                if (this.Minor < Minor) {
                    return true;
                }
                if (this.Minor == Minor) {
                    if (this.Built < Built) {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsEqualTo(string Version) { return this.IsEqualTo(new PluginVersion(Version)); }
        public bool IsEqualTo(PluginVersion Version) { return this.IsEqualTo(Version.Major, Version.Minor, Version.Built); }
        /// <summary>
        /// True only when all three fields match, so a version parsed from "1.2" equals 1.2.0.
        /// </summary>
        public bool IsEqualTo(int Major, int Minor, int Built) {
            if (this.Major == Major && this.Minor == Minor && this.Built == Built) {
                return true;
            }

            return false;
        }
    }

}
