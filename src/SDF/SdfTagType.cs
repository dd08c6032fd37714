/*
 * SDF tag type codes, with End as zero and Unknown as -1.
 */
using System;
namespace SDF
{
public enum SdfTagType
{
	Unknown = -1,
	End,
	Int,
	String,
	Bool,
	ByteArray,
	Compound,
	Float,
	Binary
}
}
