/*
 * Lazily turns model field definitions into editable, nullable Esri fields, using each name as
 * both name and alias and casting the type by its enum value.
 */
using Esri.ArcGISRuntime.Data;
using System.Collections.Generic;
using Field = VxMap.API.Models.Field;

namespace EsriImpl.Mappers
{
    public class EsriFieldMapper
    {
        public IEnumerable<Esri.ArcGISRuntime.Data.Field> Map(IEnumerable<Field> fields)
        {
            foreach (var field in fields)
            {
                yield return new Esri.ArcGISRuntime.Data.Field((Esri.ArcGISRuntime.Data.FieldType)field.Type, field.Name, field.Name, field.Length, null,
                    isEditable: true, isNullable: true);
            }
        }
    }

}
