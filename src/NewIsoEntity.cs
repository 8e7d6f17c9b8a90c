/*
 * The 6016D sensor system. Nothing gives it frames other than LoraEntity's, so it is LoraEntity
 * under its own name, with no members of its own.
 */
namespace MiteBex
{
    /// <summary>
    /// 6016D传感器对象
    /// </summary>
    public class NewIsoEntity : LoraEntity
    {
    }
}
