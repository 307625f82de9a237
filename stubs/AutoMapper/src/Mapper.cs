// Replacement of AutoMapper's static Mapper.Map<T>(object), the only member called (016). It hands on
// to TinyMapper (served), which maps properties of the same name; lists are mapped item by item.
using System;
using System.Collections;
using System.Collections.Generic;
using Nelibur.ObjectMapper;

namespace AutoMapper
{
    public static class Mapper
    {
        private static readonly HashSet<Tuple<Type, Type>> _bound = new HashSet<Tuple<Type, Type>>();

        public static TDestination Map<TDestination>(object source)
        {
            return source == null ? default(TDestination) : (TDestination)Map(source, typeof(TDestination));
        }

        private static object Map(object source, Type target)
        {
            if (target.IsGenericType && source is IEnumerable items && typeof(IEnumerable).IsAssignableFrom(target))
            {
                var element = target.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in items) list.Add(item == null ? null : Map(item, element));
                return list;
            }
            lock (_bound)
            {
                if (_bound.Add(Tuple.Create(source.GetType(), target))) TinyMapper.Bind(source.GetType(), target);
            }
            return TinyMapper.Map(source.GetType(), target, source);
        }
    }
}
