/*
 * Contract for serializing an entity and writing it back to the base; the flags of
 * SynchronizeIntoBase default to false and its callback to null.
 */
namespace Jalvoto.Glam.Models;

public interface ISerializableObject
{
    string TableName { get; }
    string Prefix { get; }
    bool ExisteOffline { get; set; }

    string Infos { get; }

    void OnSerializing();

    void SynchronizeIntoBase(bool pourAnnulation = false, bool entiteSeule = false, Action? actionFin = null);
}
