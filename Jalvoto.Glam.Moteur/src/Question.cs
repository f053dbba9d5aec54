/*
 * Base question carrying only its eQuestion type, plus a generic subclass limited to value types.
 */
using System;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Moteur
{
    public abstract class Question
    {
        public eQuestion Type { get; set; }
    }

    public class Question<TValue> : Question
        where TValue : struct
    {
       
    }

    
}
