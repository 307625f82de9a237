// Replacement of AutoMapper's static Mapper.Map<T>(object), the only member called (016). It hands on
// to TinyMapper (served), which maps properties of the same name, lists included.
using Nelibur.ObjectMapper;

namespace AutoMapper
{
    public static class Mapper
    {
        public static TDestination Map<TDestination>(object source)
        {
            return source == null ? default(TDestination) : (TDestination)TinyMapper.Map(source.GetType(), typeof(TDestination), source);
        }
    }
}
