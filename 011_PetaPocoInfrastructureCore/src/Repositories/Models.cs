// The repositories import this namespace; their entities come from PetaPoco.Infrastructure (010).
namespace PetaPoco.Infrastructure.Core.Models
{
}
