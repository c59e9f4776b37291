/*
 * Reads a text resource embedded in this assembly and returns its whole content as a string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Gardadex.Resources
{
    [ComVisibleAttribute(false)]
    public class HtmlResources
    {
        public HtmlResources()
        {

        }

        public string GetHtmlResource(string resourcePath)
        {
            String returnString = "";
            Assembly myAssembly = this.GetType().Assembly;
            // This overload scopes the name to this class's namespace, so resourcePath is the part
            // after it; an unknown name yields null and the throw below.
            Stream myStream = myAssembly.GetManifestResourceStream(
              this.GetType(), resourcePath);
            if (myStream == null)
                throw new Exception("XML File not found " + resourcePath);
            using (StreamReader file = new StreamReader(myStream))
            {
                returnString = file.ReadToEnd();
            }
            return returnString;
        }
    }
}
