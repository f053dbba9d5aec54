/*
 * Kinds of spreadsheet export, numbered from 1 in declaration order up to 7.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeDocumentXlsx
    {
        UtilisateurActifs = 1,
        ExportMeuble,
        ExportVisite,
        AdminExportPrestataires,
        AdminExportEtablissements,
        AdminExportVisite,
        AdminExportStatistique
    }
}
