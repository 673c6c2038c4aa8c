/*
 * Builds an in-memory model of service metadata from XML nodes that were selected beforehand.
 * Schema's constructor first turns each EntityType element into an Entity. Each Entity reads its
 * direct Property children into typed EntityProperty entries and its Key/PropertyRef children into
 * an ordered key list. The constructor then turns each EntitySet element into an EntitySet, which
 * splits its qualified type name into namespace and name. Everything is keyed by the Name
 * attribute, read once at construction and exposed through lazily created collections, and entity
 * sets refer to their entity type only by string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Infragistics.Controls.DataSource;

namespace Infragistics.Controls.DataSource
{
    internal class Schema
    {
        #region Private Members

        /// <summary>
        /// Both dictionaries are keyed by Name and created on first access by the properties below,
        /// so callers never see null.
        /// </summary>
        private Dictionary<string, Entity> _entities;
        private Dictionary<string, EntitySet> _entitySets;

        #endregion // Private Members

        #region Constructor
        
        /// <summary>
        /// The node lists must already hold the EntityType and EntitySet elements; the namespace is
        /// only stored and is not checked against them.
        /// </summary>
        internal Schema(string @namespace, XmlNodeList entityTypeElements, XmlNodeList entitySetElements)
        {
            this.Namespace = @namespace;
            this.LoadEntities(entityTypeElements);
            this.LoadEntitySets(entitySetElements);
        }
        
        #endregion // Constructor


        #region Properties

        internal Dictionary<string, Entity> Entities
        {
            get
            {
                if (null == _entities)
                {
                    _entities = new Dictionary<string, Entity>();
                }

                return _entities;
            }
        }

        internal Dictionary<string, EntitySet> EntitySets
        {
            get
            {
                if (null == _entitySets)
                {
                    _entitySets = new Dictionary<string, EntitySet>();
                }

                return _entitySets;
            }
        }

        internal string Namespace { get; private set; }

        #endregion // Properties


        #region Methods
        
        private void LoadEntities(XmlNodeList entityTypeElements)
        {
            int i = 0; 
            int count = entityTypeElements.Count;
            for (i = 0; i < count; i++)
            {
                XmlNode entityNode = entityTypeElements[i];
                // A missing Name attribute makes the indexer return null, so reading Value throws
                // and the whole Schema construction fails.
                Entity entity = new Entity(entityNode.Attributes["Name"].Value, entityNode);
                // Dictionary.Add throws ArgumentException on a repeated entity name, so names must
                // be unique within the list.
                this.Entities.Add(entity.Name, entity);
            }
        }
        
        private void LoadEntitySets(XmlNodeList entitySetElements)
        {
            int i = 0;
            int count = entitySetElements.Count;
            for (i = 0; i < count; i++)
            {
                XmlNode entitySetNode = entitySetElements[i];
                // Both Name and EntityType attributes are required; EntityType is kept as a string
                // and is never looked up in Entities.
                EntitySet entitySet = new EntitySet(entitySetNode.Attributes["Name"].Value,
                    entitySetNode.Attributes["EntityType"].Value);
                this.EntitySets.Add(entitySet.Name, entitySet);
            }
        }
        
        #endregion // Methods
    }

    internal class Entity
    {
        #region Private Members

        private Dictionary<string, EntityProperty> _properties;
        private List<string> _primaryKey;

        #endregion // Private Members

        #region Constructor

        /// <summary>
        /// Both loaders scan only the direct children of the EntityType node, each in its own pass.
        /// </summary>
        internal Entity(string name, XmlNode entityNode)
        {
            this.Name = name;
            this.LoadProperties(entityNode);
            this.LoadPrimaryKey(entityNode);
        }

        #endregion // Constructor


        #region Properties

        internal string Name { get; private set; }

        internal Dictionary<string, EntityProperty> Properties
        {
            get
            {
                if (null == _properties)
                {
                    _properties = new Dictionary<string, EntityProperty>();
                }

                return _properties;
            }
        }

        internal List<string> PrimaryKey
        {
            get
            {
                if (null == _primaryKey)
                {
                    _primaryKey = new List<string>();
                }

                return _primaryKey;
            }
        }

        #endregion // Properties


        #region Methods
        
        private void LoadProperties(XmlNode entityNode)
        {
            for (int i = 0, count = entityNode.ChildNodes.Count; i < count; i++)
            {
                XmlNode childNode = entityNode.ChildNodes[i];
                // The match on the node name is exact and case-sensitive. NavigationProperty and
                // other children are skipped, and because Name includes any prefix, a prefixed
                // element such as edm:Property would not match.
                if (childNode.Name == "Property")
                {
                    string name = childNode.Attributes["Name"].Value;
                    string type = childNode.Attributes["Type"].Value;
                    // A repeated property name throws from Dictionary.Add and aborts the entity.
                    this.Properties.Add(name, new EntityProperty(name, type));
                }
            }
        }

        private void LoadPrimaryKey(XmlNode entityNode)
        {
            for (int i = 0, count = entityNode.ChildNodes.Count; i < count; i++)
            {
                XmlNode childNode = entityNode.ChildNodes[i];
                if (childNode.Name == "Key")
                {
                    // Key order follows document order, so PropertyRef elements OrderId then
                    // ProductId yield the list OrderId, ProductId. If several Key elements exist,
                    // their refs are all appended to one list.
                    for (int j = 0, jCount = childNode.ChildNodes.Count; j < jCount; j++)
                    {
                        XmlNode key = childNode.ChildNodes[j];
                        if (key.Name == "PropertyRef")
                        {
                            this.PrimaryKey.Add(key.Attributes["Name"].Value);
                        }
                    }
                }
            }
        }
        
        #endregion // Methods
    }

    internal class EntityProperty
    {
        #region Constructor

        internal EntityProperty(string name, string schemaType)
        {
            this.Name = name;
            this.Type = this.GetTypeFromSchemaType(schemaType);
        }
        
        #endregion // Constructor


        #region Properties
        
        internal string Name { get; private set; }

        internal bool IsNullable { get; private set; }

        internal Type Type { get; private set; }

        #endregion // Properties
        

        #region Methods
        
        /// <summary>
        /// Matching is exact and case-sensitive. Edm.Binary maps to Object, Edm.Single and Edm.Float
        /// to Single and Edm.Time, a duration, to TimeSpan, and any unlisted or differently cased
        /// name, such as edm.int32, falls back to String.
        /// </summary>
        private Type GetTypeFromSchemaType(string schemaType)
        {
            switch (schemaType)
            {
                case "Edm.Binary":
                    return typeof(Object);
                case "Edm.Boolean":
                    return typeof(Boolean);
                case "Edm.Byte":
                    return typeof(Byte);
                case "Edm.DateTime":
                    return typeof(DateTime);
                case "Edm.DateTimeOffset":
                    return typeof(DateTimeOffset);
                case "Edm.Decimal":
                    return typeof(Decimal);
                case "Edm.Double":
                    return typeof(Double);
                case "Edm.Single":
                case "Edm.Float":
                    return typeof(Single);
                case "Edm.Guid":
                    return typeof(Guid);
                case "Edm.Int16":
                    return typeof(Int16);
                case "Edm.Int32":
                    return typeof(Int32);
                case "Edm.Int64":
                    return typeof(Int64);
                case "Edm.SByte":
                    return typeof(SByte);
                case "Edm.String":
                    return typeof(String);
                case "Edm.Time":
                    return typeof(TimeSpan);
                default:
                    return typeof(String);
            }
        }
        
        #endregion // Methods
    }

    internal class EntitySet
    {
        #region Constructor
        
        internal EntitySet(string name, string entityType)
        {
            this.Name = name;
            this.EntityType = entityType;

            // Example: Ns.Customer gives namespace Ns and name Customer, and a trailing period, as
            // in Ns., leaves an empty name.
            if (entityType.Contains("."))
            {
                string[] entityTypeParts = entityType.Split(new char[] { '.' });
                if (entityTypeParts.Length == 2)
                {
                    this.EntityNamespace = entityTypeParts[0];
                    this.EntityName = entityTypeParts[1];
                }
                else
                {
                    // With three or more parts the split is at the last period, so A.B.Customer
                    // gives namespace A.B and name Customer.
                    int lastPeriodPos = entityType.LastIndexOf(".");
                    this.EntityNamespace = entityType.Substring(0, lastPeriodPos);
                    this.EntityName = entityType.Substring(lastPeriodPos + 1);
                }
            }
            else
            {
                // Without a period both properties hold the whole string, so EntityName is still
                // the type name.
                this.EntityNamespace = entityType;
                this.EntityName = entityType;
            }
        }
        
        #endregion // Constructor


        #region Properties
        
        internal string EntityName { get; private set; }

        internal string EntityNamespace { get; private set; }

        internal string EntityType { get; private set; }

        internal string Name { get; private set; }

        #endregion // Properties
    }
}
