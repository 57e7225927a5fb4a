/*
 * Holds one constant: the tag of the block attribute that carries a block's location.
 */
namespace WelnoLin.Constants
{
    public class BlockAttributeTagConstants
    {
        public const string BlockLocation = "IXREZABLOCKLOCATION";
    }
}
