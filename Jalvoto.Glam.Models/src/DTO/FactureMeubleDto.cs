/*
 * Groups a meuble's ID, its Proprietaire and Mandataire contacts, and its FactureVisiteDto visites
 * for invoicing.
 */
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Models.DTO;

public class FactureMeubleDto
{
    public Guid MeubleId { get; set; }
    public virtual Contact Proprietaire { get; set; }
    public virtual Contact Mandataire { get; set; }
    public virtual ICollection<FactureVisiteDto> Visites { get; set; }
}
