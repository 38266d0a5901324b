// Stand-in for the application framework's object mapping (Volo.Abp.ObjectMapping): copies each
// readable property to the writable property of the same name and type.
using System.Linq;

namespace Volo.Abp.ObjectMapping;

public interface IObjectMapper
{
    TDestination Map<TSource, TDestination>(TSource source) where TDestination : new();
    TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
}

public class ObjectMapper : IObjectMapper
{
    public TDestination Map<TSource, TDestination>(TSource source) where TDestination : new()
        => Map(source, new TDestination());

    public TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
    {
        foreach (var from in typeof(TSource).GetProperties().Where(p => p.CanRead))
        {
            var to = typeof(TDestination).GetProperty(from.Name);
            if (to != null && to.CanWrite && to.PropertyType.IsAssignableFrom(from.PropertyType))
            {
                to.SetValue(destination, from.GetValue(source));
            }
        }

        return destination;
    }
}
