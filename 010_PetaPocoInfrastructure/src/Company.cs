/*
 * Declares an empty Company class with no properties or mapping attributes.
 */
namespace PetaPoco.Infrastructure
{
    public class Company
    {
    }
}
