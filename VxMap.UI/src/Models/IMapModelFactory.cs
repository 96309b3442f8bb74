/*
 * Builds a business MapModel from an ISerDrawing.
 */
using Dranetia.Serenity.Interfaces;
using VxMap.Business.Models;

namespace VxMap.UI.Models
{
    public interface IMapModelFactory
    {
        MapModel CreateMapModel(ISerDrawing drawing);
    }


}
