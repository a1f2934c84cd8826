/*
 * Watches one directory, without subdirectories, for entries that match a filter. Each
 * FileSystemWatcher event becomes a set of flags plus the name of the entry involved, and is then
 * raised again as this class's own event. The constructor wires the watcher to private handlers
 * and hooks empty handlers onto the public events, so raising them never finds a null delegate. It
 * also starts watching at once. Callers either subscribe to the events or poll the Get_ methods.
 * RunWacher and UnRunWacher pause and resume watching without dropping subscriptions.
 */
using System;
using System.IO;

 
namespace Artemis
{
    /// <summary>
    /// 监控文件系统事件并指定特定的文件名.
    /// </summary>  
    public class FileWatcher
    {
        #region 事件


        /// <summary>
        /// 当指定目录或文件的大小、特性、安全设置、创建日期、写入日期或访问日期发生更改时
        /// </summary>
        public event FileSystemEventHandler FileChanged;
        /// <summary>
        ///当在指定目录中创建了文件或目录时.
        /// </summary>
        public event FileSystemEventHandler FileCreated;
        /// <summary>
        ///当指定目录中的文件或目录被删除时.
        /// </summary>
        public event FileSystemEventHandler FileDeleted;
        /// <summary>
        ///当指定目录中的文件或目录被重命名时.
        /// </summary>
        public event RenamedEventHandler FileRenamed;
        /// <summary>
        /// 当内部缓冲区溢出时发生的事件
        /// </summary>
        public event ErrorEventHandler FileError;
        #endregion

        /// <summary>
        /// The flags do not exclude one another. A Created followed by a Changed leaves IsCreated
        /// and IsChanged both true, because OnChanged does not clear IsCreated.
        /// </summary>
        private bool IsCreated;
        private bool IsChanged;
        private bool IsDeleted;
        private bool IsRenamed;
        private bool IsFileError;

        /// <summary>
        /// Owned by this instance and released only by Dispose.
        /// </summary>
        private FileSystemWatcher UseWatcher = new FileSystemWatcher();
        /// <summary>
        /// Name of the entry, relative to the watched directory, from the last Created, Changed,
        /// Deleted or Renamed event; for a rename this is the new name. OnError leaves it
        /// unchanged.
        /// </summary>
        private string FileName = "";

        /// <summary>
        /// 实例化一个FileWatcher类的方法.
        /// </summary>
        /// <param name="path">监视目录路径</param>
        /// <param name="filter">被监视的文件或者拓展名格式，如文件名为AR.txt则为"AR.txt"</param>
        public FileWatcher(string path,string filter)
        {
           
            try
            {
                // A missing or invalid directory throws here and the remaining setup is skipped.
                // The instance then exists but never raises events, and the catch shows and logs
                // the error.
                UseWatcher.Path = path;
                // LastWrite and Size are in the filter, so writes to a file's contents raise
                // Changed.
                UseWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName
                    | NotifyFilters.LastAccess | NotifyFilters.Security | NotifyFilters.LastWrite | NotifyFilters.Size;
                    
                UseWatcher.Filter = filter;
                UseWatcher.IncludeSubdirectories = false;

                UseWatcher.Changed += new FileSystemEventHandler(OnChanged);
                UseWatcher.Created += new FileSystemEventHandler(OnCreated);
                UseWatcher.Deleted += new FileSystemEventHandler(OnDeleted);
                UseWatcher.Renamed += new RenamedEventHandler(OnRenamed);
                UseWatcher.Error += new ErrorEventHandler(OnError);

                // The empty subscribers keep the public events non-null, so the private handlers
                // can raise them with no null check even when no caller has subscribed.
                this.FileChanged += new FileSystemEventHandler(runcl);
                this.FileCreated += new FileSystemEventHandler(runcl);
                this.FileDeleted += new FileSystemEventHandler(runcl);
                this.FileRenamed += new RenamedEventHandler(runrename);
                this.FileError += new ErrorEventHandler(runerror);

                // Watching starts inside the constructor, so events can arrive before the caller
                // subscribes.
                RunWacher();
            }
            catch (Exception ex)
            {
                DBCL.FU_MsgShow(ex.Message);
                DBCL.LogErrAdd(ex.Message);
            }
        }

        /// <summary>
        /// 开始监视目录
        /// </summary>
        public void RunWacher()
        {
            UseWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// 停止监视目录
        /// </summary>
        public void UnRunWacher()
        {
            UseWatcher.EnableRaisingEvents = false;
        }

        /// <summary>
        /// 计划终止方法
        /// </summary>
        public void Dispose()
        {
            // Releases the watcher, after which this instance raises no more events.
            UseWatcher.Dispose();
        }
        #region 各事件具体功能


        /// <summary>
        /// FileSystemWatcher raises this on a thread-pool thread, so the flags and FileName change
        /// off the caller's thread. IsCreated and IsDeleted keep their values.
        /// </summary>
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            //指定目录中的文件或目录被更改时
            IsChanged = true;
            IsFileError = false;
            IsRenamed = false;
            FileName = e.Name;
            this.FileChanged(source, e);
        }

        private void runcl(object source, FileSystemEventArgs e)
        {

        }
        /// <summary>
        /// IsChanged is not cleared, so an entry that was changed and then created reports both
        /// flags.
        /// </summary>
        private void OnCreated(object source, FileSystemEventArgs e)
        {
            IsCreated = true;
            IsDeleted = false;
            IsFileError = false;
            IsRenamed = false;
            FileName = e.Name;
            this.FileCreated(source, e);
        }
        /// <summary>
        /// A rename clears IsChanged, which excludes renames. Exceptions from subscriber handlers
        /// are swallowed here only.
        /// </summary>
        private void OnRenamed(object source, RenamedEventArgs e)
        {
            IsCreated = false;
            IsChanged = false;
            IsFileError = false;
            IsDeleted = false;
            IsRenamed = true;
            FileName = e.Name;
            try
            {
                this.FileRenamed(source, e);
            }
            catch
            { }
        }
        private void runrename(object source, RenamedEventArgs e)
        {

        }

        private void OnDeleted(object source, FileSystemEventArgs e)
        {
            IsCreated = false;
            IsChanged = false;
            IsFileError = false;
            IsDeleted = true;
            IsRenamed = false;
            FileName = e.Name;
            this.FileDeleted(source, e);
        }
        /// <summary>
        /// Raised when the watcher's buffer overflows or the directory can no longer be watched.
        /// FileName keeps the previous name.
        /// </summary>
        private void OnError(object source, ErrorEventArgs e)
        {
            IsCreated = false;
            IsChanged = false;
            IsFileError = true;
            IsDeleted = false;
            IsRenamed = false;
            this.FileError(source, e);
        }
        private void runerror(object source, ErrorEventArgs e)
        {

        }
        #endregion 
        #region 获取信息


        /// <summary>
        /// 判断是否创建文件或目录
        /// </summary>
        /// <returns></returns>
        public bool Get_IsCreated()
        {
           return IsCreated;
        }

        /// <summary>
        /// 判断文件或目录是否产生变化(不包括重命名)
        /// </summary>
        /// <returns></returns>
        public bool Get_IsChanged()
        {
            return IsChanged;
        }

        /// <summary>
        /// 判断指定目录中的文件或目录被删除
        /// </summary>
        /// <returns></returns>
        public bool Get_IsDeleted()
        {
            return IsDeleted;
        }

        /// <summary>
        /// 判断指定目录中的文件或目录产生内部缓冲区溢出
        /// </summary>
        /// <returns></returns>
        public bool Get_IsFileError()
        {
            return IsFileError;
        }
        /// <summary>
        /// 判断指定目录中的文件或目录是否被重命名
        /// </summary>
        /// <returns></returns>
        public bool Get_IsRenamed()
        {
            return IsRenamed;
        }
        /// <summary>
        /// Returns the name from the last event that set it, passed through DBCL.Fu_All2String.
        /// </summary>
        public string Get_FileName()
        {
            return DBCL.Fu_All2String(FileName);
        }
        #endregion
    } 
}
