/*
 * Flattens a credential into an object that Newtonsoft.Json can serialize for the browser plugin.
 * The second constructor copies the credential's identity and text fields. It also adds the custom
 * image fetched with argument 16, and the document and parent folder names, each only when its
 * lookup returns non-null. Neither constructor sets LoginInformation.
 */
using Newtonsoft.Json;
using System;

namespace RoyalPasswords.BrowserExtensions
{
    [JsonObject]
    public class BrowserPluginCredential
    {
        /// <summary>
        /// Leaves every property at its default, which gives Json.NET a public parameterless
        /// constructor to use when deserializing.
        /// </summary>
        public BrowserPluginCredential()
        {

        }

        public BrowserPluginCredential(TaltaBex.RoyalCredential credential)
        {
            this.ID = credential.ID;
            this.Name = credential.Name;
            this.UserName = credential.UserName;
            this.URL = credential.URL;
            this.Description = credential.Description;

            //Custom image
            TaltaBex.RoyalCustomImage customImage = credential.GetCustomImage(16);
            // With no custom image, CustomImage stays null instead of throwing.
            if (customImage != null)
            {
                this.CustomImage = customImage.ImageData;
            }

            //Parent information
            TaltaBex.DallaRex doc = credential.GetDocument();
            // Without a document, DocumentID stays Guid.Empty and DocumentName stays null.
            if (doc != null)
            {
                this.DocumentID = doc.ID;
                this.DocumentName = doc.Name;
            }
            TaltaBex.RoyalFolder parent = credential.GetParent();
            if (parent != null)
            {
                this.ParentName = parent.Name;
            }

        }

        [JsonProperty]
        public Guid ID { get; set; }
        
        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string UserName { get; set; }

        [JsonProperty]
        public string URL { get; set; }
        
        [JsonProperty]
        public string Description { get; set; }
        
        [JsonProperty]
        public string CustomImage { get; set; }

        [JsonProperty]
        public Guid DocumentID { get; set; }
        
        [JsonProperty]
        public string DocumentName { get; set; }
        
        [JsonProperty]
        public string ParentName { get; set; }

        /// <summary>
        /// Stays null unless a caller assigns it after construction.
        /// </summary>
        [JsonProperty]
        public BrowserPluginLoginInformation LoginInformation { get; set; }

    }
}
