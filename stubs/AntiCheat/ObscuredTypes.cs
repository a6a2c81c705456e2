// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): obscured values held as plain values.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
	{
		/// <summary>
		/// A value read back here is never checked for tampering, unlike Anti-Cheat Toolkit, whose
		/// obscured types can fire ObscuredCheatingDetector when their stored value has been
		/// altered in memory.
		/// </summary>
		readonly int m_Value;

		ObscuredInt(int value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
		public static implicit operator int(ObscuredInt value) => value.m_Value;
		public static ObscuredInt operator --(ObscuredInt value) => new ObscuredInt(value.m_Value - 1);

		public override bool Equals(object obj) => obj is ObscuredInt o ? o.m_Value == m_Value : obj is int i && i == m_Value;
		public bool Equals(ObscuredInt other) => other.m_Value == m_Value;
		public override int GetHashCode() => m_Value.GetHashCode();
		public override string ToString() => m_Value.ToString();
		public string ToString(string format, IFormatProvider provider) => m_Value.ToString(format, provider);
	}

	[Serializable]
	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredLong : IEquatable<ObscuredLong>, IFormattable
	{
		readonly long m_Value;

		ObscuredLong(long value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
		public static implicit operator long(ObscuredLong value) => value.m_Value;
		public static ObscuredLong operator ++(ObscuredLong value) => new ObscuredLong(value.m_Value + 1);

		public override bool Equals(object obj) => obj is ObscuredLong o ? o.m_Value == m_Value : obj is long l && l == m_Value;
		public bool Equals(ObscuredLong other) => other.m_Value == m_Value;
		public override int GetHashCode() => m_Value.GetHashCode();
		public override string ToString() => m_Value.ToString();
		public string ToString(string format, IFormatProvider provider) => m_Value.ToString(format, provider);
	}

	[Serializable]
	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
	{
		readonly float m_Value;

		ObscuredFloat(float value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
		public static implicit operator float(ObscuredFloat value) => value.m_Value;

		public override bool Equals(object obj) => obj is ObscuredFloat o ? o.m_Value.Equals(m_Value) : obj is float f && f.Equals(m_Value);
		public bool Equals(ObscuredFloat other) => other.m_Value.Equals(m_Value);
		public override int GetHashCode() => m_Value.GetHashCode();
		public override string ToString() => m_Value.ToString();
		public string ToString(string format, IFormatProvider provider) => m_Value.ToString(format, provider);
	}

	[Serializable]
	[JsonConverter(typeof(ObscuredJsonConverter))]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		readonly bool m_Value;

		ObscuredBool(bool value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
		public static implicit operator bool(ObscuredBool value) => value.m_Value;

		public override bool Equals(object obj) => obj is ObscuredBool o ? o.m_Value == m_Value : obj is bool b && b == m_Value;
		public bool Equals(ObscuredBool other) => other.m_Value == m_Value;
		public override int GetHashCode() => m_Value.GetHashCode();
		public override string ToString() => m_Value.ToString();
	}

	[Serializable]
	[JsonConverter(typeof(ObscuredJsonConverter))]
	public sealed class ObscuredString : IEquatable<ObscuredString>
	{
		readonly string m_Value;

		ObscuredString(string value)
		{
			m_Value = value;
		}

		public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
		public static implicit operator string(ObscuredString value) => value?.m_Value;

		public override bool Equals(object obj) => obj is ObscuredString o ? o.m_Value == m_Value : obj is string s && s == m_Value;
		public bool Equals(ObscuredString other) => !(other is null) && other.m_Value == m_Value;
		public override int GetHashCode() => m_Value.GetHashCode();
		public override string ToString() => m_Value;
	}

	// Reads and writes the obscured types as their plain JSON values.
	sealed class ObscuredJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			var t = Nullable.GetUnderlyingType(objectType) ?? objectType;
			return t == typeof(ObscuredInt) || t == typeof(ObscuredLong) || t == typeof(ObscuredFloat) || t == typeof(ObscuredBool) || t == typeof(ObscuredString);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			switch (value)
			{
				case null: writer.WriteNull(); break;
				case ObscuredInt v: writer.WriteValue((int)v); break;
				case ObscuredLong v: writer.WriteValue((long)v); break;
				case ObscuredFloat v: writer.WriteValue((float)v); break;
				case ObscuredBool v: writer.WriteValue((bool)v); break;
				case ObscuredString v: writer.WriteValue((string)v); break;
			}
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			var t = Nullable.GetUnderlyingType(objectType) ?? objectType;
			if (reader.TokenType == JsonToken.Null)
				return t == typeof(ObscuredString) || t != objectType ? null : Activator.CreateInstance(t);
			object raw = reader.Value;
			var inv = CultureInfo.InvariantCulture;
			if (t == typeof(ObscuredInt))
				return (ObscuredInt)Convert.ToInt32(raw, inv);
			if (t == typeof(ObscuredLong))
				return (ObscuredLong)Convert.ToInt64(raw, inv);
			if (t == typeof(ObscuredFloat))
				return (ObscuredFloat)Convert.ToSingle(raw, inv);
			if (t == typeof(ObscuredBool))
				return (ObscuredBool)Convert.ToBoolean(raw, inv);
			return (ObscuredString)Convert.ToString(raw, inv);
		}
	}
}
