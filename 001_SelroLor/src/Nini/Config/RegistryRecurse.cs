namespace SelroLor.Nini.Config
{
    /// <summary>
    /// Defines the values for how to go through registry keys.
    /// </summary>
    public enum RegistryRecurse
    {
        /// <summary>
        /// Do not traverse any subkeys.
        /// </summary>
        None = 0,

        /// <summary>
        /// Traverse the subkeys.  All keys from these subkeys will be 
        /// reported as if they are in the section key.
        /// </summary>
        Flattened = 1,

        /// <summary>
        /// Traverse the subkeys.  All keys from these subkeys will be 
        /// reported keyed with the path from the root key's configs 
        /// section to the key, separated by dots.
        /// </summary>
        Namespacing = 2
    }
}
