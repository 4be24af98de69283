/*
 * Finds IPlugin implementations, checks each one's authorization, initializes it and keeps it in a
 * static list that every static lookup and invoke method reads. The singleton is configured
 * through chained setters and then Register runs two passes: MEF composes plugins from the plugin
 * folder, then an AssemblyLoad handler is attached and assemblies already loaded, plus prefixed
 * DLLs under the base directory, are scanned by reflection. Both passes end in Register(IPlugin),
 * which reports progress, checks authorization codes, calls Initialize and appends to the list.
 * The setters must be called before Register, because their values are read only while it runs.
 * The loaded_assembly list keeps an assembly from being scanned twice, including assemblies the
 * MEF pass already handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using Dratelor.AutoSearch.Winform.Core.Log;

namespace Dratelor.AutoSearch.Winform.Core.Plugin
{
    public class PluginProvider
    {
        /// <summary>
        /// 无插件时无法初始化请注意
        /// </summary>
        [ImportMany()]
        public IEnumerable<IPlugin> plugins;

        /// <summary>
        /// MEF container built by RegisterPlugins; it stays null when the plugin folder does not
        /// exist.
        /// </summary>
        private CompositionContainer container;

        /// <summary>
        /// 已加载的程序集
        /// </summary>
        private List<String> loaded_assembly;

        /// <summary>
        /// 插件基础目录
        /// </summary>
        private String plugin_folder = "plugins";

        /// <summary>
        /// 自定义DLL前缀
        /// </summary>
        private String custom_dll_prefix = "";

        /// <summary>
        /// 载入时进度回调
        /// </summary>
        private Action<String> register_progress;

        /// <summary>
        /// 载入时过滤规则
        /// </summary>
        private Func<String, Boolean> register_filter;

        /// <summary>
        /// 插件授权码
        /// </summary>
        private String auth_code;

        /// <summary>
        /// 内部构造
        /// </summary>
        internal PluginProvider()
        {
            // Full names of assemblies already examined, whether or not they held plugins;
            // Register(Assembly) uses it to skip repeats.
            loaded_assembly = new List<string>();
        }

        static PluginProvider()
        {
            // Created once per process and shared by every static method; only Register(IPlugin)
            // adds to it.
            apiplugins = new List<IPlugin>();
        }

        /// <summary>
        /// 单例
        /// </summary>
        public static PluginProvider Instance
        {
            get
            {
                // Created on first access, so every caller of Instance shares the same
                // configuration and registration state.
                if (instance == null)
                {
                    instance = new PluginProvider();
                }
                return instance;
            }
        }

        /// <summary>
        /// 注册插件
        /// </summary>
        public PluginProvider Register()
        {
            // Folder plugins run first and mark their assemblies in loaded_assembly, so the domain
            // scan that follows does not register them a second time.
            RegisterPlugins();
            RegisterDomain();
            return this;
        }

        /// <summary>
        /// 插件载入进度(内部插件)
        /// </summary>
        public PluginProvider SetProgress(Action<String> progress)
        {
            // The callback receives each plugin's full type name before authorization is checked,
            // so it also fires for plugins that are then rejected.
            register_progress = progress;
            return this;
        }

        /// <summary>
        /// 插件载入过滤条件(其他插件)
        /// </summary>
        public PluginProvider SetFilter(Func<String, Boolean> filter)
        {
            // The filter receives the assembly's manifest module name and applies only to the
            // reflection scan, not to MEF plugins from the folder.
            register_filter = filter;
            return this;
        }

        /// <summary>
        /// 设置插件的DLL前缀
        /// </summary>
        public PluginProvider SetDLLPrefix(String prefix)
        {
            // The prefix is matched against DLL file names and assembly full names; an empty or
            // whitespace prefix turns off the whole reflection scan.
            custom_dll_prefix = prefix;
            return this;
        }

        /// <summary>
        /// 设置插件基础目录
        /// </summary>
        public PluginProvider SetPluginFolder(String folder)
        {
            // Combined with Global.BaseDirectory by Path.Combine, so an absolute path replaces the
            // base directory.
            plugin_folder = folder;
            return this;
        }

        /// <summary>
        /// 设置插件授权码
        /// </summary>
        public PluginProvider SetAuthCode(String auth_code)
        {
            // Compared with each IPluginAuthorizable plugin's AuthorizeCodes during registration.
            this.auth_code = auth_code;
            return this;
        }

        /// <summary>
        /// 当前加载的插件实例队列
        /// </summary>
        private static List<IPlugin> apiplugins;

        private static PluginProvider instance;

        /// <summary>
        /// 获取实现特定接口的插件
        /// </summary>
        public static T[] GetPlugins<T>()
        {
            // Returns null when nothing is registered, but an empty array when plugins exist and
            // none implement T.
            if (apiplugins == null || apiplugins.Count == 0)
            {
                return null;
            }
            var list = new List<T>();
            foreach (var plugin in apiplugins)
            {
                if (plugin is T)
                {
                    list.Add((T)plugin);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 获取实现特定接口的插件
        /// </summary>
        public static T GetPlugin<T>()
        {
            // The first match in registration order wins; default(T) comes back when none match.
            var result = default(T);
            if (apiplugins == null || apiplugins.Count == 0)
            {
                return result;
            }
            foreach (var plugin in apiplugins)
            {
                if (plugin is T)
                {
                    result = (T)plugin;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 执行实现特定接口的插件的事件方法
        /// </summary>
        public static void Invoke<T>(Action<T> action)
        {
            if (action == null) throw new ArgumentNullException("action");
            if (apiplugins == null || apiplugins.Count == 0)
            {
                return;
            }
            foreach (var plugin in apiplugins)
            {
                if (plugin is T)
                {
                    action((T)plugin);
                }
            }
        }

        /// <summary>
        /// 执行实现特定接口的插件的事件方法
        /// </summary>
        public static TResult Invoke<T, TResult>(Func<T, TResult> func)
        {
            // Every matching plugin is called, but only the last call's value is returned; earlier
            // results are discarded.
            var result = default(TResult);
            if (func == null) throw new ArgumentNullException("func");
            if (apiplugins == null || apiplugins.Count == 0)
            {
                return result;
            }
            foreach (var plugin in apiplugins)
            {
                if (plugin is T)
                {
                    result = func((T)plugin);
                }
            }
            return result;
        }

        /// <summary>
        /// 执行实现特定接口的插件的事件方法(当返回true时会终止所有插件的执行任务)
        /// </summary>
        public static void LoopInvoke<T>(Func<T, Boolean> func)
        {
            if (func == null) throw new ArgumentNullException("func");
            if (apiplugins == null || apiplugins.Count == 0)
            {
                return;
            }
            foreach (var plugin in apiplugins)
            {
                // Plugins that are not T are skipped without calling func; iteration stops at the
                // first plugin for which func returns true.
                if (plugin is T && func((T)plugin))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 执行实现特定接口的插件的事件方法(当返回true时会终止所有插件的执行任务)
        /// </summary>
        public static void LoopInvoke<T>(Action<T> action)
        {
            // The wrapper always returns false, so every matching plugin runs; a null action makes
            // each step do nothing instead of throwing.
            LoopInvoke<T>((t) =>
            {
                if (action != null)
                {
                    action(t);
                }
                return false;
            });
        }

        /// <summary>
        /// 通过反射来完成调用插件,插件需要实现IPlugin
        /// </summary>
        public static object InvokeByReflect(String type_name, String method_name, params object[] args)
        {
            object result = null;
            if (type_name == null) throw new ArgumentNullException("type_name");
            if (method_name == null) throw new ArgumentNullException("method_name");
            if (apiplugins == null || apiplugins.Count == 0)
            {
                return result;
            }
            foreach (var plugin in apiplugins)
            {
                // Matches the simple type name, without namespace, ignoring case; for example
                // "searchplugin" matches type SearchPlugin.
                if (plugin.GetType().Name.ToLower().Equals(type_name.ToLower()))
                {
                    // GetMethod(string) finds public methods only and throws
                    // AmbiguousMatchException when the name is overloaded.
                    MethodInfo method = plugin.GetType().GetMethod(method_name);
                    if (method == null)
                    {
                        // Returns at the first matching plugin that lacks the method, handing back
                        // whatever an earlier match produced.
                        return result;
                    }
                    // Each matching plugin is invoked, and the result of the last one is returned.
                    result = method.Invoke(plugin, args);
                }
            }
            return result;
        }

        /// <summary>
        /// 通过TypeName获取插件实例
        /// </summary>
        public static object GetPluginByTypeName(String type_name)
        {
            object result = null;
            if (type_name == null) throw new ArgumentNullException("type_name");
            if (apiplugins == null || apiplugins.Count == 0)
            {
                return result;
            }
            foreach (var plugin in apiplugins)
            {
                // Later matches overwrite earlier ones, so the last registered plugin with that
                // name is returned.
                if (plugin.GetType().Name.ToLower().Equals(type_name.ToLower()))
                {
                    result = plugin;
                }
            }
            return result;
        }

        /// <summary>
        /// 注册动态加载
        /// </summary>
        private void RegisterDomain()
        {
            // The handler is attached before the scan so that DLLs loaded by Assembly.LoadFile
            // below raise AssemblyLoad and are registered through it.
            AppDomain.CurrentDomain.AssemblyLoad += CurrentDomain_AssemblyLoad;
            LoadAssemblys();
        }

        /// <summary>
        /// 加载已存在的应用程序集
        /// </summary>
        private void LoadAssemblys()
        {
            if (String.IsNullOrWhiteSpace(custom_dll_prefix))
            {
                return;
            }

            var all_ass = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var ass in all_ass)
            {
                // Register(Assembly) itself filters by prefix and by loaded_assembly, so all
                // loaded assemblies can be passed in.
                Register(ass);
            }

            // The search is recursive, so it also finds the plugin folder's DLLs, which are
            // skipped below.
            var all_dll = Directory.GetFiles(Global.BaseDirectory, "*.dll", SearchOption.AllDirectories);

            if (all_dll == null || all_dll.Length == 0)
            {
                return;
            }

            var plugins_folder = Path.Combine(Global.BaseDirectory, plugin_folder);
            foreach (var dll_path in all_dll)
            {
                // Only DLLs directly inside the plugin folder are skipped, e.g.
                // base/plugins/x.dll; DLLs in its subfolders are still considered.
                if (String.Equals(Path.GetDirectoryName(dll_path), plugins_folder, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                var file_name = Path.GetFileName(dll_path);
                if (file_name.StartsWith(custom_dll_prefix))
                {
                    // Nothing is registered here directly: the load raises AssemblyLoad, and
                    // CurrentDomain_AssemblyLoad hands the assembly to Register(Assembly).
                    Assembly.LoadFile(dll_path);
                }
            }
        }

        /// <summary>
        /// 程序集动态加载事件(仅支持内部插件)
        /// </summary>
        private void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            // Also runs for any assembly the process loads later while the handler stays attached,
            // so new prefixed assemblies are registered on arrival.
            Register(args.LoadedAssembly);
        }

        /// <summary>
        /// 初始化目录中的所有插件
        /// </summary>
        private void RegisterPlugins()
        {
            var plugins_folder = Path.Combine(Global.BaseDirectory, plugin_folder);
            // Without the folder no composition happens and the plugins field stays null.
            if (!Directory.Exists(plugins_folder))
            {
                return;
            }
            var catalog = new AggregateCatalog();
            catalog.Catalogs.Add(new DirectoryCatalog(plugins_folder));
            container = new CompositionContainer(catalog);
            // Fills the [ImportMany] plugins field from DirectoryCatalog, which reads only *.dll
            // files at the top level of the folder.
            container.ComposeParts(this);
            if (plugins == null || plugins.Count() == 0)
            {
                return;
            }
            foreach (var plugin in plugins)
            {
                // Marked as examined, so the prefixed-assembly scan does not register it again.
                loaded_assembly.Add(plugin.GetType().Assembly.FullName);
                Register(plugin);
            }
        }

        private void Register(IPlugin plugin)
        {
            if (plugin == null)
            {
                return;
            }
            // The full type name, with namespace, is what the progress callback receives.
            var type_name = plugin.GetType().FullName;
            if (register_progress != null)
            {
                register_progress(type_name);
            }
            // An authorizable plugin with null or empty codes is always rejected; otherwise its
            // codes must contain "all" or equal auth_code.
            if (plugin is IPluginAuthorizable)
            {
                var arr = (plugin as IPluginAuthorizable).AuthorizeCodes;
                if (arr == null || arr.Length == 0)
                {
                    return;
                }
                if (!arr.Contains("all") && !arr.Contains(auth_code))
                {
                    return;
                }
            }
            // Initialize runs only after authorization passes; if it throws, the exception
            // propagates and the plugin is never added.
            if (plugin is IPluginInitializable)
            {
                (plugin as IPluginInitializable).Initialize();
            }
            apiplugins.Add(plugin);
        }

        /// <summary>
        /// 装载程序集
        /// </summary>
        private void Register(Assembly ass)
        {
            // Same guard as LoadAssemblys, so assemblies arriving through AssemblyLoad are ignored
            // when no prefix is set.
            if (String.IsNullOrWhiteSpace(custom_dll_prefix))
            {
                return;
            }
            // The name is recorded before the prefix check, so assemblies that do not match are
            // not examined again on later loads.
            if (loaded_assembly.Contains(ass.FullName))
            {
                return;
            }
            loaded_assembly.Add(ass.FullName);
            // The full name starts with the simple assembly name, e.g. "Name, Version=…", so the
            // prefix is tested against the simple name.
            if (!ass.FullName.StartsWith(custom_dll_prefix))
            {
                return;
            }
            if (register_filter != null && !register_filter(ass.ManifestModule.Name))
            {
                return;
            }
            try
            {
                Type plugin_type = typeof(IPlugin);
                // GetTypes can throw ReflectionTypeLoadException when some types in the assembly
                // fail to load; the handler below reports this.
                if (ass.GetTypes().Count(t => plugin_type.IsAssignableFrom(t)) == 0)
                {
                    return;
                }
                var arr = ass.GetTypes().Where(t => plugin_type.IsAssignableFrom(t)).ToArray();
                foreach (var type in arr)
                {
                    // Interfaces that extend IPlugin match IsAssignableFrom too; they, abstract
                    // classes and types without a parameterless constructor cannot be instantiated.
                    if (type.IsInterface || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                    {
                        continue;
                    }
                    // CreateInstance looks the type up by full name and calls its parameterless
                    // constructor, which the check above requires.
                    IPlugin plugin = ass.CreateInstance(type.FullName) as IPlugin;
                    if (plugin != null)
                    {
                        Register(plugin);
                    }
                }
            }
            catch (ReflectionTypeLoadException lte)
            {
                // Each loader exception is logged and written to the console, then the exception
                // is rethrown to the caller of Register.
                if (lte.LoaderExceptions != null && lte.LoaderExceptions.Length > 0)
                {
                    foreach (var item in lte.LoaderExceptions)
                    {
                        LogHelper.Error(item.Message);
                        Console.WriteLine(item.Message);
                    }
                }
                throw lte;
            }
        }
    }
}
