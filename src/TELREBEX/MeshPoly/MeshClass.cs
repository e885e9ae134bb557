using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace TELREBEX.MeshPoly
{
    public class MeshClass
    {
        /// <summary>
        /// The model's element with that id, or null.
        /// </summary>
        public static Element GetEleByID(DgnModel model, long id)
        {
            return model.FindElementById(new ElementId(ref id));
        }
    }
}
