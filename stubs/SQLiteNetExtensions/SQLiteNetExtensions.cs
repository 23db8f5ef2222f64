// Stand-in for the SQLiteNetExtensions package: relation attributes over sqlite-net, and the calls that load and save those relations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Attributes
{
	/// <summary>
	/// What a relation passes on to its related rows; a recursive read follows only relations marked All.
	/// </summary>
	public enum CascadeOperation
	{
		None,
		All
	}

	/// <summary>
	/// The stored column that holds the id of a row of another table; indexed, as in SQLiteNetExtensions.
	/// </summary>
	public class ForeignKeyAttribute : IndexedAttribute
	{
		public ForeignKeyAttribute(Type foreignType)
		{
			ForeignType = foreignType;
		}

		public Type ForeignType { get; }
	}

	/// <summary>
	/// A navigation property: not a column, so sqlite-net ignores it.
	/// </summary>
	public abstract class RelationshipAttribute : IgnoreAttribute
	{
		public CascadeOperation CascadeOperations { get; set; }
	}

	/// <summary>
	/// A list of the rows of another table whose foreign key names this row.
	/// </summary>
	public class OneToManyAttribute : RelationshipAttribute
	{
	}

	/// <summary>
	/// The row of another table that this row's foreign key names.
	/// </summary>
	public class ManyToOneAttribute : RelationshipAttribute
	{
	}
}

namespace SQLiteNetExtensions.Extensions
{
	/// <summary>
	/// Loads and saves the relations that the attributes name.
	/// </summary>
	public static class ReadWriteOperations
	{
		public static List<T> GetAllWithChildren<T>(this SQLiteConnection connection, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
		{
			var table = connection.Table<T>();
			var elements = (filter == null ? table : table.Where(filter)).ToList();
			foreach (var element in elements)
			{
				connection.GetChildren(element, recursive);
			}
			return elements;
		}

		public static void GetChildren<T>(this SQLiteConnection connection, T element, bool recursive = false)
		{
			var type = element.GetType();
			foreach (var property in type.GetProperties())
			{
				var relation = property.GetCustomAttribute<RelationshipAttribute>();
				if (relation == null)
				{
					continue;
				}
				var follow = recursive && relation.CascadeOperations == CascadeOperation.All;
				if (relation is ManyToOneAttribute)
				{
					var key = ForeignKey(type, property.PropertyType).GetValue(element);
					var parent = key == null ? null : connection.Find(key, connection.GetMapping(property.PropertyType));
					property.SetValue(element, parent);
					if (parent != null && follow)
					{
						connection.GetChildren(parent, true);
					}
				}
				else
				{
					var childType = property.PropertyType.GetGenericArguments()[0];
					var mapping = connection.GetMapping(childType);
					var column = mapping.FindColumnWithPropertyName(ForeignKey(childType, type).Name).Name;
					var children = (IList)Activator.CreateInstance(property.PropertyType);
					foreach (var child in connection.Query(mapping, $"select * from \"{mapping.TableName}\" where \"{column}\" = ?", PrimaryKey(connection, element)))
					{
						children.Add(child);
						if (follow)
						{
							connection.GetChildren(child, true);
						}
					}
					property.SetValue(element, children);
				}
			}
		}

		/// <summary>
		/// Writes the foreign keys from the navigation properties: this row's keys from its ManyToOne properties,
		/// and its children's keys from its OneToMany lists (rows no longer in a list lose the key).
		/// </summary>
		public static void UpdateWithChildren(this SQLiteConnection connection, object element)
		{
			var type = element.GetType();
			var id = PrimaryKey(connection, element);
			foreach (var property in type.GetProperties())
			{
				var relation = property.GetCustomAttribute<RelationshipAttribute>();
				if (relation is ManyToOneAttribute)
				{
					var parent = property.GetValue(element);
					ForeignKey(type, property.PropertyType).SetValue(element, parent == null ? 0 : PrimaryKey(connection, parent));
				}
				else if (relation is OneToManyAttribute)
				{
					var childType = property.PropertyType.GetGenericArguments()[0];
					var mapping = connection.GetMapping(childType);
					var key = ForeignKey(childType, type);
					var column = mapping.FindColumnWithPropertyName(key.Name).Name;
					connection.Execute($"update \"{mapping.TableName}\" set \"{column}\" = NULL where \"{column}\" = ?", id);
					foreach (var child in (IEnumerable)property.GetValue(element) ?? Array.Empty<object>())
					{
						key.SetValue(child, id);
						connection.Execute($"update \"{mapping.TableName}\" set \"{column}\" = ? where \"{mapping.PK.Name}\" = ?", id, PrimaryKey(connection, child));
					}
				}
			}
			connection.Update(element);
		}

		private static PropertyInfo ForeignKey(Type type, Type foreignType)
		{
			return type.GetProperties().First(x => x.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType == foreignType);
		}

		private static object PrimaryKey(SQLiteConnection connection, object element)
		{
			return connection.GetMapping(element.GetType()).PK.GetValue(element);
		}
	}
}
