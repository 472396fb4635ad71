namespace SelroLor.Konfig
{
    /// <summary> 
    ///Represents an email address and the role the address should play in the message. 
    ///</summary>
    public class Recipient
    {
        ///<summary>
        ///The email address
        ///</summary>
        public string Address;

        ///<summary>
        ///The friendly name of the email recipient.  Can be null or omitted.
        ///</summary>
        public string DisplayName;

        /// <summary>
        /// The <see cref="MapiMailMessage.RecipientType">RecipientType</see> e.g. To, CC, BCC.  
        /// Defaults to MapiMailMessage.RecipientType.To if omitted.
        ///</summary>
        public MapiMailMessage.RecipientType RecipientType = MapiMailMessage.RecipientType.To;

        /// <summary> 
        ///Constructs a Recipient object from a valid email address. 
        ///The display name will be determined from the address and the RecipientType will be set the 
        ///default value of MapiMailMessage.RecipientType.To (To line recipient) 
        ///</summary> 
        ///<param name="address">Email address as a string</param>
        public Recipient(string address)
        {
            // DisplayName stays null, so the interop form uses the address as its name.
            this.Address = address;
        }

        /// <summary> 
        /// Constructs a Recipient object from an email address and display name. The RecipientType will
        /// be set the default value of MapiMailMessage.RecipientType.To (To line recipient)
        ///</summary>
        ///<param name="address">Email address as a string</param> 
        ///<param name="displayName">Friendly name of recipient</param>
        public Recipient(string address, string displayName)
        {
            this.Address = address;
            this.DisplayName = displayName;
        }

        /// <summary> 
        ///Constructs a Recipient object from an email address and RecipientType.  
        ///The friendly display name will be determined from the address.
        ///</summary> 
        ///<param name="address">Email address as a string</param>
        ///<param name="recipientType">RecipientType e.g. To, CC, BCC</param>
        public Recipient(string address, MapiMailMessage.RecipientType recipientType)
        {
            // DisplayName stays null here too, so the address is sent as the name.
            this.Address = address;
            this.RecipientType = recipientType;
        }
        /// <summary>
        /// Constructs a Recipient object from an email address, display name, and RecipientType.
        ///</summary>
        ///<param name="address">Email address as a string</param>
        ///<param name="displayName">Friendly name of recipient</param>
        ///<param name="recipientType">RecipientType e.g. To, CC, BCC</param>
        public Recipient(string address, string displayName, MapiMailMessage.RecipientType recipientType)
        {
            this.Address = address;
            this.DisplayName = displayName;
            this.RecipientType = recipientType;
        }

        /// <summary>
        /// Returns a copy of the Recipient object in a format [MAPIHelper] will recognize.
        ///</summary>
        internal MapiMailMessage.MAPIHelperInterop.MapiRecipDesc GetInteropRepresentation()
        {
            MapiMailMessage.MAPIHelperInterop.MapiRecipDesc interopRecipient = new MapiMailMessage.MAPIHelperInterop.MapiRecipDesc();

            // Without a display name the address is sent as Name, and Address stays unset. With a
            // display name, both are sent.
            if (DisplayName == null)
            {
                interopRecipient.Name = Address;
            }
            else
            {
                interopRecipient.Name = DisplayName;
                interopRecipient.Address = Address;
            }

            // The enum's numeric value is passed through unchanged as RecipientClass.
            interopRecipient.RecipientClass = (int)RecipientType;

            return interopRecipient;
        }
    }
}
