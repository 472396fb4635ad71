namespace SelroLor.Konfig
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary> 
    ///An ordered collection of Recipient objects.
    ///</summary>
    public class RecipientCollection : CollectionBase
    {
        ///<summary>
        /// Allows the addition of Recipient objects to the collection.
        ///</summary>
        public void Add(Recipient value)
        {
            this.List.Add(value);
        }

        ///<summary>
        /// Allows the addition of email addresses to the collection.
        /// The address is automatically wrapped by a Recipient object.
        ///</summary>
        public void Add(string address)
        {
            Add(new Recipient(address));
        }

        ///<summary>
        /// Allows the addition of email addresses to the collection. 
        /// The address is automatically wrapped by a <see cref="Recipient">Recipient</see> object. 
        ///</summary>
        public void Add(string address, string displayName)
        {
            Add(new Recipient(address, displayName));
        }

        ///<summary>
        /// Allows the addition of email addresses and recipient types to the collection. 
        /// <para>The address is automatically wrapped by a Recipient object.</para>
        ///</summary>
        public void Add(string address, MapiMailMessage.RecipientType recipientType)
        {
            Add(new Recipient(address, recipientType));
        }

        /// <summary> 
        ///Allows the addition of email addresses, display name, and recipient types to the collection. 
        ///The address is automatically wrapped by a Recipient object.
        ///</summary>
        public void Add(string address, string displayName, MapiMailMessage.RecipientType recipientType)
        {
            Add(new Recipient(address, displayName, recipientType));
        }

        ///<summary>
        /// Provides an indexed list of Recipient objects.
        ///</summary>
        public Recipient this[int index]
        {
            get
            {
                // The cast cannot fail, because every Add overload stores a Recipient.
                return (Recipient)this.List[index];
            }
        }

        /// <summary> 
        /// Creates a copy of the current RecipientCollection at the unmanaged memory pointer using the format that MAPIHelper recognizes. 
        ///</summary>
        internal InteropRecipientCollection GetInteropRepresentation()
        {
            // The returned struct owns unmanaged memory. The caller must Dispose it, preferably in
            // a using block.
            return new InteropRecipientCollection(this);
        }

        // provides a managed representation of a collection of MAPIHelper.MapiRecipDesc structs for interop purporses 
        // it will take a managed RecipientCollection and covert it to an unmanaged memory representation 
        // it can be disposed of in two ways -- either implictly calling Dispose or passing the object 
        // to a using(...) { }. 

        /// <summary> 
        /// Provides a managed representation of a collection of MapiRecipDesc structs for interop purporses.
        ///</summary> 
        ///<remarks> 
        ///<para>Takes a managed RecipientCollection and converts it to an unmanaged memory representation </para>
        ///<para>Can be disposed of explicitly or by using a "using(...) { }" block.</para>
        ///</remarks> 
        internal struct InteropRecipientCollection : IDisposable
        {
            private IntPtr handle;
            private int count;

            /// <summary> 
            ///Construct a collection 
            ///</summary>
            ///<param name="outer"></param> 
            public InteropRecipientCollection(RecipientCollection outer)
            {
                // An empty collection allocates nothing: Handle stays IntPtr.Zero, and Dispose
                // does nothing.
                this.count = outer.Count;
                if (this.count == 0)
                {
                    this.handle = IntPtr.Zero;
                }
                else
                {
                    // get the size of one element 
                    int elementSize =
                       Marshal.SizeOf(typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc));

                    // allocated enough memory for the entire list 
                    this.handle = Marshal.AllocHGlobal(this.count * elementSize);

                    // keep a work pointer and move it down the list 
                    // as we write T-sized values at each location. 
                    IntPtr workPointer = this.handle;

                    // Recipients are written in insertion order, so element i of the buffer
                    // matches this[i]. For example, three recipients with element size S take 3 ×
                    // S bytes, starting at handle, handle + S and handle + 2S.
                    foreach (Recipient r in outer)
                    {
                        // fDeleteOld is false because the memory is freshly allocated and holds no
                        // structure yet.
                        Marshal.StructureToPtr(r.GetInteropRepresentation(), workPointer, false);

                        // advance the pointer by the size of one element 
                        workPointer += elementSize;
                    }
                }
            }

            ///<summary>
            /// Retrieves the handle to the unmanaged memory buffer that represents the recipient list.
            ///</summary>
            public IntPtr Handle
            {
                get
                {
                    return this.handle;
                }
            }

            #region IDisposable Members 

            /// <summary> 
            /// Disposes the object. 
            ///</summary>
            public void Dispose()
            {
                // Since this is a struct, every copy holds the same handle, so only one copy may
                // be disposed. A second Dispose on the same copy is a no-op because the handle is
                // reset.
                if (this.handle != IntPtr.Zero)
                {
                    // we need to know the size to increment by and
                    // the type so we can destroy it properly 
                    Type type = typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc);
                    int elementSize = Marshal.SizeOf(type);

                    IntPtr workPointer = this.handle;

                    // DestroyStructure frees the strings that StructureToPtr allocated for each
                    // element, before the block itself is freed.
                    for (int i = 0; i < this.count; ++i)
                    {
                        // do any deeper cleanup work 
                        Marshal.DestroyStructure(workPointer, type);

                        // advance the pointer 
                        workPointer += elementSize;
                    }

                    // release the global memory we allocated 
                    Marshal.FreeHGlobal(this.handle);

                    // reinitialize the properties 
                    this.handle = IntPtr.Zero;
                    this.count = 0;
                }
            }

            #endregion
        }
    }
}
