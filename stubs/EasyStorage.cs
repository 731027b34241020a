// Stand-in for the EasyStorage save-device library, which NuGet does not serve. Only what the
// game calls is here. There is one device: a folder on this machine (the user's local
// application-data folder unless RootDirectory is set), with one sub-folder per container.
// Prompting selects that device on the component's next Update.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    /// <summary>
    /// Reads or writes one file's stream.
    /// </summary>
    public delegate void FileAction(Stream stream);

    public enum Language
    {
        English
    }

    public static class EasyStorageSettings
    {
        static Language[] m_Languages = { Language.English };

        /// <summary>
        /// The languages the storage prompts may use.
        /// </summary>
        public static void SetSupportedLanguages(params Language[] languages)
        {
            m_Languages = languages;
        }
    }

    public enum SaveDeviceEventResponse
    {
        Nothing,
        Prompt,
        Force
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }
        bool FileExists(string containerName, string fileName);
        void Load(string containerName, string fileName, FileAction loadAction);
        void SaveAsync(string containerName, string fileName, FileAction saveAction);
    }

    /// <summary>
    /// A save device kept as a game component, so a prompt is answered on Update.
    /// </summary>
    public abstract class SaveDevice : GameComponent, IAsyncSaveDevice
    {
        /// <summary>
        /// The folder that holds every container.
        /// </summary>
        public static string RootDirectory =
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        bool m_bPrompted;
        bool m_bReady;

        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        protected SaveDevice()
            : base(null)
        {
        }

        public bool IsReady
        {
            get { return m_bReady; }
        }

        /// <summary>
        /// Asks for a device; the one device is selected on the next Update.
        /// </summary>
        public void PromptForDevice()
        {
            m_bPrompted = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (m_bPrompted)
            {
                m_bPrompted = false;
                m_bReady = true;
                if (DeviceSelected != null)
                {
                    DeviceSelected(this, EventArgs.Empty);
                }
            }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(GetPath(containerName, fileName));
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(GetPath(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        /// <summary>
        /// Writes the file, replacing any earlier one. The write finishes before this returns.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            Directory.CreateDirectory(Path.Combine(RootDirectory, containerName));
            using (FileStream stream = File.Create(GetPath(containerName, fileName)))
            {
                saveAction(stream);
            }
        }

        string GetPath(string containerName, string fileName)
        {
            return Path.Combine(RootDirectory, containerName, fileName);
        }
    }

    /// <summary>
    /// The save device shared by every player.
    /// </summary>
    public class SharedSaveDevice : SaveDevice
    {
    }
}
