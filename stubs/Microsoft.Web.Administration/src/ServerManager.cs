// Plain stand-in for IIS's Microsoft.Web.Administration, which ships only with IIS on Windows.
// It keeps sites, applications and application pools in memory for this process, with the members
// that the setup wizard (003) and the server management program (014) call. No IIS is touched.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Web.Administration
{
    public enum ObjectState { Starting, Started, Stopping, Stopped, Unknown }

    public enum ManagedPipelineMode { Integrated, Classic }

    public enum ProcessModelIdentityType { LocalSystem, LocalService, NetworkService, SpecificUser, ApplicationPoolIdentity }

    public class ServerManager
    {
        /// <summary>
        /// Both collections are static, so every ServerManager in the process sees the same sites
        /// and pools, and changes show at once; with IIS, each ServerManager reads its own copy of
        /// the configuration.
        /// </summary>
        private static readonly SiteCollection _sites = new SiteCollection();
        private static readonly ApplicationPoolCollection _pools = new ApplicationPoolCollection();

        public SiteCollection Sites { get { return _sites; } }

        public ApplicationPoolCollection ApplicationPools { get { return _pools; } }

        /// <summary>
        /// Does nothing here, whereas with IIS it writes the pending changes to the server
        /// configuration.
        /// </summary>
        public void CommitChanges() { }
    }

    public abstract class NamedCollection<T> : IEnumerable<T> where T : class
    {
        protected readonly List<T> Items = new List<T>();

        protected abstract string KeyOf(T item);

        public T this[string name] { get { return Items.FirstOrDefault(i => string.Equals(KeyOf(i), name, System.StringComparison.OrdinalIgnoreCase)); } }

        public void Remove(T item) { Items.Remove(item); }

        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// This has no Add, so the site list stays empty here.
    /// </summary>
    public class SiteCollection : NamedCollection<Site>
    {
        protected override string KeyOf(Site item) { return item.Name; }
    }

    public class Site
    {
        public string Name { get; set; }

        public ObjectState State { get; private set; } = ObjectState.Started;

        public ApplicationCollection Applications { get; } = new ApplicationCollection();

        public ObjectState Start() { return State = ObjectState.Started; }

        public ObjectState Stop() { return State = ObjectState.Stopped; }
    }

    public class ApplicationCollection : NamedCollection<Application>
    {
        protected override string KeyOf(Application item) { return item.Path; }

        public Application Add(string path, string physicalPath)
        {
            var app = new Application { Path = path, PhysicalPath = physicalPath };
            Items.Add(app);
            return app;
        }
    }

    public class Application
    {
        public string Path { get; set; }

        public string PhysicalPath { get; set; }

        public string ApplicationPoolName { get; set; }
    }

    public class ApplicationPoolCollection : NamedCollection<ApplicationPool>
    {
        protected override string KeyOf(ApplicationPool item) { return item.Name; }

        public ApplicationPool Add(string name)
        {
            var pool = new ApplicationPool { Name = name };
            Items.Add(pool);
            return pool;
        }
    }

    public class ApplicationPool
    {
        public string Name { get; set; }

        public string ManagedRuntimeVersion { get; set; }

        public ManagedPipelineMode ManagedPipelineMode { get; set; }

        public bool Enable32BitAppOnWin64 { get; set; }

        public ProcessModel ProcessModel { get; } = new ProcessModel();

        public ObjectState State { get; private set; } = ObjectState.Started;

        public ObjectState Start() { return State = ObjectState.Started; }

        public ObjectState Stop() { return State = ObjectState.Stopped; }

        public ObjectState Recycle() { return State = ObjectState.Started; }
    }

    public class ProcessModel
    {
        public ProcessModelIdentityType IdentityType { get; set; }
    }
}
