/*
 * Holds the process-wide permission that Utils reads for every token request; Utils throws if it
 * is null.
 */
namespace JalviNo.Dinner.KB.ClientMiddleWare.Utility
{
    public class JalviNoContext
    {
        public static AuthorizationPermisson Permission { set; get; }
    }
}
