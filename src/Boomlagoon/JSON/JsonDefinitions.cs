/*
 * Declares shared JSON support types: an empty class, a condition enum, a reflection-metadata
 * struct, exporter, importer and wrapper-factory delegates in untyped and generic forms, and the
 * JSONValueType enum inside the Boomlagoon.JSON namespace.
 */
using System;
using System.Reflection;
using LitJson;

using UnityEngine;

internal class JsonDefinitions
{
}

// Internal use only
internal enum Condition
{
	InArray,
	InObject,
	NotAProperty,
	Property,
	Value
}

// Internal use only
internal struct PropertyMetadata
{
	public MemberInfo Info;
	public bool IsField;
	public Type Type;
}

// Internal use only
internal delegate void ExporterFunc (object obj, JsonWriter writer);
public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
// Internal use only
internal delegate object ImporterFunc (object input);
/// <summary>
/// Generic form of the untyped ImporterFunc above, with the input and result types given as TJson
/// and TValue.
/// </summary>
public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
public delegate IJsonWrapper WrapperFactory ();

namespace Boomlagoon.JSON {
	public enum JSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}
}
