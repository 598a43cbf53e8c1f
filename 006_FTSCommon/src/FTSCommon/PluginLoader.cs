#define DEBUG
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;


namespace FTSCommon
{
    /// <summary>
    /// PluginLoader provides functionality for loading Plugins as repersented by interfaces in the
    /// PluginInterface file. If another structure should be the base for a pugin the file
    /// PluginInterface.hpp must be changed.
    /// </summary>
    public class PluginLoader<T>
    {
        /// <summary>
        /// Create a PluginLoader.
        /// </summary>
        public PluginLoader()
            {
            }

        /// <summary>
        /// Load all plugins elements derived by IPluginInterface.
        /// In the directory &lt;install_directory&gt;\Plugins all *.dll files are searched for any definition of
        /// a class derived from the interface class IPluginInterface and a list of all instances
        /// found is returned.
        /// </summary>
        /// <returns>A list of pointers to IPluginInterface loaded from the Plugin directory.</returns>
        public LinkedList<T> LoadPlugins()
            {
            // The plugin folder is resolved against the application base directory, not the
            // current working directory.
            string pluginPath= GetPluginsDirectory();

            // A missing folder gives null, while a folder with no plugins gives an empty list, so
            // callers must handle both.
            if (Directory.Exists(pluginPath) == false)
            {
                return null;
            }

            LinkedList<T> pluginList= new LinkedList<T>();

            // Get all the files in the directory to find DLLs.
            string[] filesInDir = Directory.GetFiles(pluginPath);
            foreach (string fileName in filesInDir)
            {
                // The extension match is case-sensitive, so a file ending in ".DLL" is skipped.
                if (IsDLLFile(fileName))
                {
                    try
                    {
                        // Filename must have the .dll extension and be in a correct
                        // directory access to the file is not tested.
                        Assembly dllInMemory = Assembly.LoadFile(fileName);
                        // For every type found we go look for IPluginInterface interface.
                        foreach (var module in dllInMemory.GetModules())
                        {
                            foreach (var type in module.GetTypes())
                            {
                                // Only types that implement T directly or through inheritance are
                                // picked up, and each one needs a public parameterless
                                // constructor.
                                foreach (var iface in type.GetInterfaces())
                                {
                                    // And we analyze those implemented interfaces for IPluginInterface.
                                    if (iface == typeof(T) && !type.IsAbstract)
                                    {
                                        // CreateInstance looks the type up by its full name. It
                                        // returns null if that fails, and the null is still added
                                        // to the list.
                                        T thePlugin = (T)dllInMemory.CreateInstance(type.ToString());
                                        pluginList.AddLast(thePlugin);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure in one file drops every plugin from that file but does not
                        // stop the other files from loading. The error is written only to the
                        // debug output.
                        Debug.WriteLine("Error while loading the plugin {0}: {1} in {2} at {3}",fileName,e, "PlugIns\\PluginLoader.cpp", 58);
                    }
                }
            }
            return pluginList;
        }

        private string GetPluginsDirectory()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"); 
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsDLLFile(string fileName)
        {
            FileInfo file= new FileInfo(fileName);
            return file.Extension.Equals(".dll");
        }
    }
}
