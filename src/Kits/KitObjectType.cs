/*
 * The kinds of object by which a kit's metadata JSON keys its entries.
 */
namespace Kits
{
	public enum KitObjectType
	{
		Road, Background, Element
	}
}
