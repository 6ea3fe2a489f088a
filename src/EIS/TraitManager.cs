using System;
using System.Collections.Generic;
using System.Linq;

using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;

namespace BMS.ServicesWrapper.EIS
{
    /// <summary>
    /// Reads role traits of registry entities and builds the trait pairs of registry searches.
    /// </summary>
    internal static class TraitManager
    {
        /// <summary>
        /// The scopers of the entity's roles of the given trait, as ids (domain, identifier); empty when none.
        /// </summary>
        public static List<II> FindScopers(Entity entity, string roleTraitId)
        {
            return entity.TraitList
                .Where(a => a.TraitIdentifier == roleTraitId && a.TraitValue is R_Base && (a.TraitValue as R_Base).Scoper != null)
                .Select(a => (a.TraitValue as R_Base).Scoper)
                .Select(s => new II(s.DomainIdentifier, s.Identifier))
                .ToList();
        }

        /// <summary>
        /// The scoper of the entity's first role of the given trait; null when none.
        /// </summary>
        public static II FindScoper(Entity entity, string roleTraitId)
        {
            return FindScopers(entity, roleTraitId).FirstOrDefault();
        }

        /// <summary>
        /// True when both ids are null, or both have the same root and extension, ignoring case.
        /// </summary>
        public static bool Equals(II first, II second)
        {
            if (first == null || second == null)
                return first == null && second == null;
            return String.Equals(first.root, second.root, StringComparison.InvariantCultureIgnoreCase) &&
                   String.Equals(first.extension, second.extension, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// A trait pair matching the value exactly.
        /// </summary>
        public static TraitPair CreateTraitPair(string id, object value)
        {
            return new TraitPair()
            {
                Identifier = id,
                Value = value,
                MatchingAlgorithm = new MatchingAlgorithmString() { value = MatchingAlgorithmsString.Exact }
            };
        }

        /// <summary>
        /// A trait pair matching the place type (PLACE_TYPE) exactly.
        /// </summary>
        public static TraitPair CreateTraitPairForPlaceType(string placeType)
        {
            return CreateTraitPair("PLACE_TYPE", new ST(placeType));
        }

        /// <summary>
        /// A trait pair matching the number of a VISN (NUMBER) exactly.
        /// </summary>
        public static TraitPair CreateTraitPairForNumber(string number)
        {
            return CreateTraitPair("NUMBER", new ST(number));
        }

        /// <summary>
        /// A trait pair matching the code of a VistA site or facility (CODE) exactly.
        /// </summary>
        public static TraitPair CreateTraitPairForCode(string code)
        {
            return CreateTraitPair("CODE", new ST(code));
        }

        /// <summary>
        /// A trait pair matching the IEN (UID with root IEN) exactly.
        /// </summary>
        public static TraitPair CreateTraitPairForIen(string ien)
        {
            return CreateTraitPair("UID", new II("IEN", ien));
        }
    }
}
