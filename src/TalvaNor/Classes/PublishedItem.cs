/*
 * Declares PublishedItem, a class with no members of its own.
 */
namespace TalvaNor.Classes;

public class PublishedItem
{
}
