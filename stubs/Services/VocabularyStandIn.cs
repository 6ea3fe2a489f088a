// Stand-in for the remote vocabulary service (EVS): the CTS message API browser and runtime operations, the CTS
// vocabulary API runtime operations and the vocabulary edit service, over an in-memory vocabulary seeded from
// Data/evs.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;

using MinoTia.HL7.ITS;
using M = MinoTia.EVS.CTSMAPI;
using V = MinoTia.EVS.CTSVAPI;
using MAPI = BMS.ServicesWrapper.Proxy.EVS.MAPI;
using VAPI = BMS.ServicesWrapper.Proxy.EVS.VAPI;
using Edit = BMS.ServicesWrapper.Proxy.EVS.Edit;

namespace BMS.StandIns
{
    /// <summary>
    /// An in-memory vocabulary: code systems with their supported languages, concepts with designations and
    /// properties, and one value set per vocabulary domain, each holding the concepts of the code system it is
    /// based on that were added to it. Names and code system ids compare ignoring case, concept codes exactly.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class VocabularyStandIn : MAPI.BrowserOperations, MAPI.RuntimeOperations, VAPI.RuntimeOperations, Edit.CTSEditVocabulary
    {
        private class CodeSystem
        {
            public string Id;
            public string Name;
            public List<string> Languages = new List<string>();
            public List<Concept> Concepts = new List<Concept>();
        }

        private class Concept
        {
            public string Code;
            /// <summary>Whether the value sets based on the concept's code system hold it.</summary>
            public bool InValueSet;
            public List<Designation> Designations = new List<Designation>();
            public List<Property> Properties = new List<Property>();
        }

        private class Designation
        {
            public string Text;
            public string Language;
            public bool Preferred;
        }

        private class Property
        {
            public string Name;
            public string Value;
            public string Language;
            public string MimeType;
        }

        private class ValueSet
        {
            public string Id;
            public string Name;
            public string Domain;
            public CodeSystem CodeSystem;
        }

        private readonly object _sync = new object();
        private readonly List<CodeSystem> _codeSystems = new List<CodeSystem>();
        private readonly List<ValueSet> _valueSets = new List<ValueSet>();

        /// <summary>
        /// Seeds the vocabulary from the embedded evs.xml.
        /// </summary>
        public VocabularyStandIn()
        {
            XDocument seed;
            using (var stream = typeof(VocabularyStandIn).Assembly.GetManifestResourceStream("BMS.StandIns.Data.evs.xml"))
                seed = XDocument.Load(stream);

            foreach (XElement cs in seed.Root.Elements("codeSystem"))
            {
                var codeSystem = new CodeSystem
                {
                    Id = (string)cs.Attribute("id"),
                    Name = (string)cs.Attribute("name"),
                    Languages = ((string)cs.Attribute("languages") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList()
                };
                foreach (XElement c in cs.Elements("concept"))
                {
                    var concept = new Concept { Code = (string)c.Attribute("code"), InValueSet = true };
                    foreach (XElement d in c.Elements("designation"))
                    {
                        string language = (string)d.Attribute("language");
                        // The first designation in a language is the preferred one there.
                        bool preferred = !concept.Designations.Any(x => SameLanguage(x.Language, language));
                        concept.Designations.Add(new Designation { Text = d.Value, Language = language, Preferred = preferred });
                    }
                    foreach (XElement p in c.Elements("property"))
                    {
                        concept.Properties.Add(new Property
                        {
                            Name = (string)p.Attribute("name"),
                            Value = p.Value,
                            Language = (string)p.Attribute("language"),
                            MimeType = (string)p.Attribute("mimeType")
                        });
                    }
                    codeSystem.Concepts.Add(concept);
                }
                _codeSystems.Add(codeSystem);
            }

            foreach (XElement vs in seed.Root.Elements("valueSet"))
            {
                _valueSets.Add(new ValueSet
                {
                    Id = (string)vs.Attribute("id"),
                    Name = (string)vs.Attribute("name"),
                    Domain = (string)vs.Attribute("domain"),
                    CodeSystem = FindCodeSystem((string)vs.Attribute("codeSystem"))
                });
            }
        }

        #region CTS message API: BrowserOperations

        public M.CodeSystemDescriptor[] getSupportedCodeSystems(string matchText, string matchAlgorithm_code, int timeout, int sizeLimit)
        {
            lock (_sync)
            {
                IEnumerable<CodeSystem> found = _codeSystems;
                if (!String.IsNullOrEmpty(matchText))
                    found = found.Where(cs => Matches(cs.Name, matchText, matchAlgorithm_code)).ToList();
                return Limit(found, sizeLimit).Select(Describe).ToArray();
            }
        }

        public M.ValueSetDescriptor lookupValueSetForDomain(ST vocabularyDomain_name, ST applicationContext_code)
        {
            lock (_sync)
            {
                ValueSet vs = FindValueSet(Text(vocabularyDomain_name));
                return new M.ValueSetDescriptor { ValueSet_id = new UID { V = vs.Id }, ValueSet_name = new ST(vs.Name) };
            }
        }

        public M.FullValueSetDescription lookupValueSetInfo(UID valueSet_id, ST valueSet_name)
        {
            lock (_sync)
            {
                ValueSet vs = FindValueSet(valueSet_id != null && !String.IsNullOrEmpty(valueSet_id.V) ? valueSet_id.V : Text(valueSet_name));
                return new M.FullValueSetDescription
                {
                    Description = new M.ValueSetDescription { BasedOnCodeSystem = Describe(vs.CodeSystem) }
                };
            }
        }

        public CD[] lookupConceptCodesByCodeInValueSet(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit)
        {
            lock (_sync)
            {
                ValueSet vs = FindValueSet(valueSet_id);
                return Limit(Search(vs, false, matchText, matchAlgorithm_code, language_code), sizeLimit)
                    .Select(c => ToCD(new CD(), vs.CodeSystem, c, language_code)).ToArray();
            }
        }

        public CD[] lookupConceptCodesByDesignationInValueSet(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit)
        {
            lock (_sync)
            {
                ValueSet vs = FindValueSet(valueSet_id);
                return Limit(Search(vs, true, matchText, matchAlgorithm_code, language_code), sizeLimit)
                    .Select(c => ToCD(new CD(), vs.CodeSystem, c, language_code)).ToArray();
            }
        }

        public CD[] lookupConceptCodesByCodeInValueSetWithPaging(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit, int offset, out int nextOffset)
        {
            lock (_sync)
            {
                ValueSet vs = FindValueSet(valueSet_id);
                CD[] page = Limit(Search(vs, false, matchText, matchAlgorithm_code, language_code).Skip(Math.Max(offset, 0)), sizeLimit)
                    .Select(c => ToCD(new CD(), vs.CodeSystem, c, language_code)).ToArray();
                nextOffset = Math.Max(offset, 0) + page.Length;
                return page;
            }
        }

        public M.CDWithProperties[] lookupConceptCodesByCodeInValueSetWithProperties(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit, string[] properties)
        {
            lock (_sync)
            {
                ValueSet vs = FindValueSet(valueSet_id);
                return Limit(Search(vs, false, matchText, matchAlgorithm_code, language_code), sizeLimit)
                    .Select(c => ToCDWithProperties(vs.CodeSystem, c, language_code, properties)).ToArray();
            }
        }

        public M.CDWithProperties[] lookupConceptCodesByDesignationInValueSetWithProperties(string valueSet_id, string matchText, string matchAlgorithm_code, string language_code, bool activeConceptsOnly, int timeout, int sizeLimit, string[] properties)
        {
            lock (_sync)
            {
                ValueSet vs = FindValueSet(valueSet_id);
                return Limit(Search(vs, true, matchText, matchAlgorithm_code, language_code), sizeLimit)
                    .Select(c => ToCDWithProperties(vs.CodeSystem, c, language_code, properties)).ToArray();
            }
        }

        #endregion

        #region CTS message API: RuntimeOperations

        public M.ListOfValueSetExpansionWithProperties expandValueSetWithProperties(ST valueSet_name, ST language_code, BL expandAll, int timeout, int sizeLimit, ST[] properties)
        {
            lock (_sync)
            {
                ValueSet vs = FindValueSet(Text(valueSet_name));
                string language = Text(language_code);
                string[] names = properties == null ? null : properties.Where(p => p != null).Select(p => p.text).ToArray();
                var expansion = new M.ListOfValueSetExpansionWithProperties();
                foreach (Concept c in Limit(Members(vs), sizeLimit))
                {
                    expansion.Add(new M.ValueSetExpansionWithProperties
                    {
                        NodeType_code = new ST("C"),
                        Concept_id = ToConceptId(vs.CodeSystem, c),
                        DisplayName = new ST(DisplayName(c, language)),
                        Properties = ToProperties(c, names)
                    });
                }
                return expansion;
            }
        }

        public M.ValueSetExpansionPage lookupValueSetExansion_WP(ST vocabularyDomain_name, ST applicationContext_code, ST language_code, int timeout, int sizeLimit)
        {
            lock (_sync)
            {
                return ExpansionPage(FindValueSet(Text(vocabularyDomain_name)), Text(language_code), 0, sizeLimit);
            }
        }

        public M.ValueSetExpansionPage expandValueSetExpansionContext_WP(byte[] expansionContext, int sizeLimit)
        {
            // The context is "value set id \n language \n index of the next node".
            string[] parts = expansionContext == null ? new string[0] : Encoding.UTF8.GetString(expansionContext).Split('\n');
            int start;
            if (parts.Length != 3 || !Int32.TryParse(parts[2], out start) || start < 0)
                throw new FaultException("InvalidExpansionContext: the expansion context is not one this service gave.");
            lock (_sync)
            {
                return ExpansionPage(FindValueSet(parts[0]), parts[1].Length == 0 ? null : parts[1], start, sizeLimit);
            }
        }

        #endregion

        #region CTS vocabulary API: RuntimeOperations

        public V.CodeSystemInfo lookupCodeSystemInfo(string codeSystem_id, string codeSystem_version)
        {
            lock (_sync)
            {
                // One version of each code system is kept, so the version asked for is not looked at.
                return new V.CodeSystemInfo { SupportedLanguages = new List<string>(GetCodeSystem(codeSystem_id).Languages) };
            }
        }

        public bool isConceptIdValid(V.ConceptId concept_id, bool activeConceptsOnly)
        {
            lock (_sync)
            {
                CodeSystem cs = concept_id == null ? null : FindCodeSystem(concept_id.CodeSystem_id);
                return cs != null && FindConcept(cs, concept_id.Concept_code) != null;
            }
        }

        #endregion

        #region Vocabulary edit: CTSEditVocabulary

        public void InsertConceptWithExpand(V.CompleteCodedConceptDescription[] concepts, bool[] expand)
        {
            if (concepts == null)
                return;
            lock (_sync)
            {
                for (int i = 0; i < concepts.Length; i++)
                {
                    V.CompleteCodedConceptDescription description = concepts[i];
                    CodeSystem cs = GetCodeSystem(description.Concept_id.CodeSystem_id);
                    var concept = new Concept
                    {
                        Code = description.Concept_id.Concept_code,
                        InValueSet = expand != null && i < expand.Length && expand[i]
                    };
                    if (description.DesignatedBy != null)
                        foreach (V.ConceptDesignation d in description.DesignatedBy)
                            concept.Designations.Add(new Designation { Text = d.Designation, Language = d.Language_code, Preferred = d.PreferredForLanguage });
                    if (description.HasProperties != null)
                        foreach (V.ConceptProperty p in description.HasProperties)
                            concept.Properties.Add(new Property { Name = p.Property_code, Value = p.PropertyValue, Language = p.Language_code, MimeType = p.MimeType_code });

                    // A concept of the same code is replaced.
                    cs.Concepts.RemoveAll(c => c.Code == concept.Code);
                    cs.Concepts.Add(concept);
                }
            }
        }

        public void DeleteConceptWithExpand(V.ConceptId[] conceptIds)
        {
            if (conceptIds == null)
                return;
            lock (_sync)
            {
                foreach (V.ConceptId id in conceptIds)
                    GetCodeSystem(id.CodeSystem_id).Concepts.RemoveAll(c => c.Code == id.Concept_code);
            }
        }

        #endregion

        #region Vocabulary work (callers hold _sync)

        /// <summary>
        /// The code system of that id, or null.
        /// </summary>
        private CodeSystem FindCodeSystem(string id)
        {
            return _codeSystems.FirstOrDefault(cs => String.Equals(cs.Id, id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The code system of that id, else an UnknownCodeSystem fault.
        /// </summary>
        private CodeSystem GetCodeSystem(string id)
        {
            CodeSystem cs = FindCodeSystem(id);
            if (cs == null)
                throw new FaultException("UnknownCodeSystem: " + id);
            return cs;
        }

        /// <summary>
        /// The value set named by its id, its own name or its vocabulary domain's name, else an UnknownValueSet fault.
        /// </summary>
        private ValueSet FindValueSet(string key)
        {
            ValueSet vs = _valueSets.FirstOrDefault(v =>
                String.Equals(v.Id, key, StringComparison.OrdinalIgnoreCase) ||
                String.Equals(v.Name, key, StringComparison.OrdinalIgnoreCase) ||
                String.Equals(v.Domain, key, StringComparison.OrdinalIgnoreCase));
            if (vs == null)
                throw new FaultException("UnknownValueSet: no value set or vocabulary domain is named " + key);
            return vs;
        }

        private static Concept FindConcept(CodeSystem cs, string code)
        {
            return cs.Concepts.FirstOrDefault(c => c.Code == code);
        }

        /// <summary>
        /// The concepts the value set holds, by code.
        /// </summary>
        private static List<Concept> Members(ValueSet vs)
        {
            return vs.CodeSystem.Concepts.Where(c => c.InValueSet).OrderBy(c => c.Code, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// The concepts of the value set whose code, or a designation in the language, matches the text. A code system
        /// that does not support the language finds nothing.
        /// </summary>
        private static List<Concept> Search(ValueSet vs, bool byDesignation, string matchText, string matchAlgorithm, string language)
        {
            // An unknown algorithm is a fault even where nothing would be compared.
            if (!MatchAlgorithms.Contains(matchAlgorithm))
                throw new FaultException("UnknownMatchAlgorithm: " + matchAlgorithm);
            if (!vs.CodeSystem.Languages.Any(l => SameLanguage(l, language)))
                return new List<Concept>();
            return Members(vs).Where(c => byDesignation
                ? c.Designations.Any(d => SameLanguage(d.Language, language) && Matches(d.Text, matchText, matchAlgorithm))
                : Matches(c.Code, matchText, matchAlgorithm)).ToList();
        }

        private static readonly string[] MatchAlgorithms = { "IdenticalIgnoreCase", "StartsWithIgnoreCase", "ContainsPhraseIgnoreCase" };

        private static bool Matches(string text, string matchText, string matchAlgorithm)
        {
            text = text ?? "";
            matchText = matchText ?? "";
            switch (matchAlgorithm)
            {
                case "IdenticalIgnoreCase":
                    return String.Equals(text, matchText, StringComparison.OrdinalIgnoreCase);
                case "StartsWithIgnoreCase":
                    return text.StartsWith(matchText, StringComparison.OrdinalIgnoreCase);
                case "ContainsPhraseIgnoreCase":
                    return text.IndexOf(matchText, StringComparison.OrdinalIgnoreCase) >= 0;
                default:
                    throw new FaultException("UnknownMatchAlgorithm: " + matchAlgorithm);
            }
        }

        /// <summary>
        /// Whether two language codes have the same base language ("en-US" and "EN" do).
        /// </summary>
        private static bool SameLanguage(string a, string b)
        {
            return a != null && b != null && String.Equals(a.Split('-')[0], b.Split('-')[0], StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The preferred designation in the language (else its first one there), else the concept's first designation.
        /// </summary>
        private static string DisplayName(Concept c, string language)
        {
            List<Designation> inLanguage = c.Designations.Where(d => SameLanguage(d.Language, language)).ToList();
            Designation designation = inLanguage.FirstOrDefault(d => d.Preferred) ?? inLanguage.FirstOrDefault() ?? c.Designations.FirstOrDefault();
            return designation == null ? null : designation.Text;
        }

        /// <summary>
        /// At most sizeLimit items; none (zero or less) means no limit.
        /// </summary>
        private static IEnumerable<T> Limit<T>(IEnumerable<T> items, int sizeLimit)
        {
            return sizeLimit > 0 ? items.Take(sizeLimit) : items;
        }

        /// <summary>
        /// The nodes of the value set's expansion from index start, at most sizeLimit, with the context of the next
        /// page, or null when none follows.
        /// </summary>
        private static M.ValueSetExpansionPage ExpansionPage(ValueSet vs, string language, int start, int sizeLimit)
        {
            List<Concept> members = Members(vs);
            var page = new M.ValueSetExpansionPage { ValueSetExpansion = new M.ListOfValueSetExpansion() };
            foreach (Concept c in Limit(members.Skip(start), sizeLimit))
            {
                page.ValueSetExpansion.Add(new M.ValueSetExpansion
                {
                    NodeType_code = new ST("C"),
                    Concept_id = ToConceptId(vs.CodeSystem, c),
                    DisplayName = new ST(DisplayName(c, language))
                });
            }
            int next = start + page.ValueSetExpansion.Count;
            if (next < members.Count)
                page.PageContext = Encoding.UTF8.GetBytes(vs.Id + "\n" + language + "\n" + next);
            return page;
        }

        private static M.CodeSystemDescriptor Describe(CodeSystem cs)
        {
            return new M.CodeSystemDescriptor { CodeSystem_id = new UID { V = cs.Id }, CodeSystem_name = new ST(cs.Name) };
        }

        private static M.ConceptId ToConceptId(CodeSystem cs, Concept c)
        {
            return new M.ConceptId { CodeSystem_id = new UID { V = cs.Id }, Concept_code = new ST(c.Code) };
        }

        private static CD ToCD(CD cd, CodeSystem cs, Concept c, string language)
        {
            cd.code = c.Code;
            cd.codeSystem = cs.Id;
            cd.codeSystemName = cs.Name;
            cd.displayName = DisplayName(c, language);
            return cd;
        }

        private static M.CDWithProperties ToCDWithProperties(CodeSystem cs, Concept c, string language, string[] properties)
        {
            var cd = (M.CDWithProperties)ToCD(new M.CDWithProperties(), cs, c, language);
            cd.Properties = ToProperties(c, properties);
            return cd;
        }

        /// <summary>
        /// The concept's properties named in the list (null or empty: all of them).
        /// </summary>
        private static M.ConceptProperty[] ToProperties(Concept c, string[] names)
        {
            return c.Properties
                .Where(p => names == null || names.Length == 0 || names.Any(n => String.Equals(n, p.Name, StringComparison.OrdinalIgnoreCase)))
                .Select(p => new M.ConceptProperty
                {
                    PropertyName = new ST(p.Name),
                    PropertyValue = new ST(p.Value),
                    Language = p.Language == null ? null : new ST(p.Language),
                    MimeType = p.MimeType == null ? null : new ST(p.MimeType)
                }).ToArray();
        }

        private static string Text(BIN value)
        {
            return value == null ? null : value.text;
        }

        #endregion
    }
}
