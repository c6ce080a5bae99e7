using System.Reflection;

namespace ObleRel.Shared.Infrastructure
{
    public class VersionCheck
    {
        /// <summary>
        /// Set only in the static constructor and read by all four properties.
        /// </summary>
        private static System.Version version;
        public static string GetVersion
        {
            get
            {
                return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build); 
            }
        }

        public static string GetFullBuild
        {
            get
            {
                return string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision); 
            }            
        }

        public static string GetFullRevision
        {
            get
            {
                return string.Format("{0}.{1}.{2}  Revision({3})", version.Major, version.Minor, version.Build, version.Revision);
            }
        }

        public static string GetRevision
        {
            get
            {
                return string.Format("{0}", version.Revision);
            }
        }

        static VersionCheck()
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
            // Get the versionNumber of file

            version = assembly.GetName().Version;
        }
    }
}
