using System;
using System.IO;
using ObleRel.Domain.XmlRepository;
using ObleRel.Modules.Settings;
using ObleRel.Shared;
using ObleRel.Shared.Helper;
using ObleRel.Shared.Infrastructure;
using Xunit;

// XDG_CONFIG_HOME and CSCrypto's key are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObleRel.Tests
{
    /// <summary>
    /// Gives each test a fresh temporary data folder, with Paths, GlobalConfig, CSCrypto and
    /// XmlRepositories joined as a calling program joins them.
    /// </summary>
    public abstract class StoreTest
    {
        static readonly string root = Directory.CreateTempSubdirectory("oblerel-tests-").FullName;

        static StoreTest()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(root, true);
        }

        protected readonly string folder = Directory.CreateDirectory(Path.Combine(root, Guid.NewGuid().ToString("N"))).FullName;
        protected readonly Paths paths;
        protected readonly XmlRepositories repositories;

        protected StoreTest()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            SaveExceptions.SaveExceptionPath = folder;
            paths = new Paths();
            repositories = NewRepositories();
        }

        /// <summary>
        /// Another caller on the same data folder, with the global settings read back from disk.
        /// </summary>
        protected XmlRepositories NewRepositories()
        {
            // GlobalConfig.SaveSettings writes through Paths.Instance, so it is read back from there.
            var settingsPath = Paths.Instance.GlobalSettingsPath;
            var config = File.Exists(settingsPath) ? Serialization.Deserialize<GlobalConfig>(settingsPath) : new GlobalConfig();
            return new XmlRepositories(paths, new CSCrypto(config));
        }

        protected string CompanyFile(string fileName) => Path.Combine(paths.CompanyPath, fileName);
    }
}
