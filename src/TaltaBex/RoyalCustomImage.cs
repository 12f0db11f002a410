/*
 * Holds a custom image as an ImageData string plus a Size, and converts it to and from a string
 * through RUSerialization. The list helpers apply that conversion to each item in turn. Reading a
 * list skips items that fail to deserialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CytaTro;
using CytaTro.Utils;
using TaltaBex.Utils;

namespace TaltaBex
{
    public class RoyalCustomImage
    {
        public string ImageData { get; set; }
        public int Size { get; set; }        

        public RoyalCustomImage()
        {
            ImageData = String.Empty;
            Size = 0;
        }

        /// <summary>
        /// A null imageData becomes an empty string, so ImageData is not null after either
        /// constructor. size is stored as given.
        /// </summary>
        public RoyalCustomImage(string imageData, int size)
        {
            if (imageData != null)
            {
                ImageData = imageData;
            }
            else
            {
                ImageData = String.Empty;
            }           
            Size = size;
        }

        public static RoyalCustomImage Deserialize(string str)
        {
            return RUSerialization.Deserialize<RoyalCustomImage>(str);
        }

        public string Serialize()
        {
            return RUSerialization.Serialize<RoyalCustomImage>(this);
        }

        public static List<RoyalCustomImage> CustomImageListFromStringArray(string[] strArr)
        {
            List<RoyalCustomImage> images = new List<RoyalCustomImage>();
            if (strArr != null && strArr.Length > 0)
            {
                RoyalCustomImage image = null;
                // A string that throws during Deserialize, or that yields null, is skipped
                // silently. The result can therefore be shorter than strArr, with the surviving
                // images kept in input order. Null or empty input gives an empty list.
                foreach (string imageStr in strArr)
                {
                    image = null;
                    try
                    {
                        image = RoyalCustomImage.Deserialize(imageStr);
                    }
                    catch (Exception)
                    {

                    }

                    if (image != null)
                        images.Add(image);
                }
            }

            return images;
        }

        public static string[] CustomImageListToStringArray(IEnumerable<RoyalCustomImage> imageList)
        {
            List<string> images = new List<string>();
            // A null sequence yields an empty array rather than null.
            if (imageList != null)
            {                
                foreach (var ci in imageList)
                {
                    images.Add(ci.Serialize());
                }
            }
            return images.ToArray();
        }
    }
}
