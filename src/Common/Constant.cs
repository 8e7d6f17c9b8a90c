/*
 * Constants shared across pages: the sensor systems that the sensor page offers, in the order of
 * its ComboBox.
 */
namespace MiteBex.Common
{
    public class Constant
    {
        /// <summary>
        /// 表计系统
        /// </summary>
        public enum GageType
        {
            隆硕6036D系统,
            隆硕6016D系统,
            隆硕6036S系统,
            隆硕6016S系统
        }
    }
}
