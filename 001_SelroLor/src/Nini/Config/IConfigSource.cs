using System;

namespace SelroLor.Nini.Config
{
    /// <summary>
    ///     Provides a mechanism for accessing configuration information.
    /// </summary>
    public interface IConfigSource
    {
        /// <summary>
        ///     Gets all the configs of the source.
        /// </summary>
        /// <value>
        ///     A ConfigCollection object that contains the configs.
        /// </value>
        ConfigCollection Configs { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether the configuration is
        ///     automatically saved when the document is modified.
        /// </summary>
        bool AutoSave { get; set; }

        /// <summary>
        /// Alias has only a getter, so callers cannot swap the AliasText instance; the implementing
        /// source decides which object is returned and keeps it.
        /// </summary>
        AliasText Alias { get; }

        /// <summary>
        ///     Merges a given source's configs into this source.
        /// </summary>
        /// <param name="pSource">The source to merge.</param>
        void Merge ( IConfigSource pSource );

        /// <summary>
        ///     Saves the source.
        /// </summary>
        void Save ();

        /// <summary>
        ///     Reloads the source.
        /// </summary>
        void Reload ();

        /// <summary>
        ///     Adds a config to the source.
        /// </summary>
        /// <param name="pName">The name of the config to add.</param>
        /// <returns>The newly added IConfig.</returns>
        IConfig AddConfig ( string pName );

        /// <summary>
        ///     Gets the expanded value of a specified key from a specified config.
        /// </summary>
        /// <param name="pConfig">The config.</param>
        /// <param name="pKey">The name of the key.</param>
        /// <returns>The value of the key.</returns>
        string GetExpanded ( IConfig pConfig, string pKey );

        /// <summary>
        ///     Sets any variables to their equivalent calculated values.
        /// </summary>
        void ExpandKeyValues ();

        /// <summary>
        ///     Replaces any variables in the source with their corresponding keys.
        /// </summary>
        void ReplaceKeyValues ();

        /// <summary>
        /// Raised when the source is reloaded from a persistent state.
        /// </summary>
        event EventHandler Reloaded;

        /// <summary>
        ///     Raised when the source is saved to a persistent state.
        /// </summary>
        event EventHandler Saved;
    }
}
