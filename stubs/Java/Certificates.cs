// Stand-in for java.security.cert.CertificateFactory and java.io.ByteArrayInputStream: a plain certificate made from the given bytes.
using System;
using System.Numerics;
using System.Security.Cryptography;
using UnityEngine;

namespace Java
{
	[JavaClass("java.security.cert.CertificateFactory")]
	public class CertificateFactory
	{
		internal readonly string type;

		CertificateFactory(string type)
		{
			this.type = type;
		}

		public static CertificateFactory getInstance(string type)
		{
			return new CertificateFactory(type);
		}

		public X509Certificate generateCertificate(ByteArrayInputStream input)
		{
			return new X509Certificate(input.ReadAll());
		}
	}

	[JavaClass("java.io.ByteArrayInputStream")]
	public class ByteArrayInputStream
	{
		readonly byte[] buffer;

		public ByteArrayInputStream(byte[] buffer)
		{
			this.buffer = buffer;
		}

		internal byte[] ReadAll()
		{
			return (byte[])buffer.Clone();
		}
	}

	// The key and serial come from a hash of the certificate bytes, so each certificate has its own.
	public class X509Certificate
	{
		readonly byte[] hash;

		internal X509Certificate(byte[] encoded)
		{
			hash = SHA256.HashData(encoded);
		}

		public PublicKey getPublicKey()
		{
			return new PublicKey(hash);
		}

		public BigInteger getSerialNumber()
		{
			return new BigInteger(hash.AsSpan(0, 8), true, true);
		}
	}

	public class PublicKey
	{
		readonly byte[] key;

		internal PublicKey(byte[] key)
		{
			this.key = key;
		}

		public string toString()
		{
			return "PublicKey{sha256=" + System.Convert.ToHexString(key).ToLowerInvariant() + "}";
		}
	}
}
