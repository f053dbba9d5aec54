namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Question identifiers; QGen entries are general and QPart entries particular. The values are
    /// explicit, so new entries have to keep the existing numbers.
    /// </summary>
    public enum eQuestion
    {
        QGen_NombrePiecesHabitables = 1,
        QGen_Capacites = 2,
        QGen_TypeLogement = 3,
        QGen_Etage = 4,
        QPart_DOMTOM = 5,
        QPart_ContrainteAscenseur = 6,
        QPart_ContrainteParkingProximite = 7,
        QPart_ContrainteParkingPrivatif = 8,
        QPart_AccesInternet = 9,
        QPart_Handicap = 10,
        QPart_TriSelectif = 11,
        QPart_Sejour = 12,
        QPart_ContrainteParking = 13,
        QPart_ContrainteDoubleVitrage = 14,
        QPart_ContrainteAltitude = 15,
        QPart_AccesInternetWifi = 16,
        QPart_AccesTelephone = 17,
        QPart_ContrainteEspaceSportif = 18
    }
}
