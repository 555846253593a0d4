using System;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// An int that notices being changed behind its back. The value is kept twice, as is and XORed
	/// with a random mask of this instance; a change to one copy that did not go through val (e.g.
	/// a memory editor) no longer matches the other. The next read then raises OnSecuredIntHacked
	/// and goes back to the value set last. Arithmetic gives new instances; == compares values.
	/// </summary>
	[ProtoContract]
	public class SecuredInt
	{
		public static event Action OnSecuredIntHacked;

		private static readonly Random random = new Random();

		private readonly int mask = SecuredInt.random.Next(int.MinValue, int.MaxValue);
		private int value;
		private int masked;

		private SecuredInt() : this(0)
		{
		}

		public SecuredInt(int value)
		{
			this.val = value;
		}

		[ProtoMember(1)]
		public int val
		{
			get
			{
				if ((this.masked ^ this.mask) != this.value)
				{
					this.value = this.masked ^ this.mask;
					ActionsUtil.TryCall(SecuredInt.OnSecuredIntHacked);
				}
				return this.value;
			}
			set
			{
				this.value = value;
				this.masked = value ^ this.mask;
			}
		}

		public static implicit operator int(SecuredInt securedInt)
		{
			return securedInt.val;
		}

		public static implicit operator SecuredInt(int value)
		{
			return new SecuredInt(value);
		}

		public static SecuredInt operator +(SecuredInt a, SecuredInt b)
		{
			return new SecuredInt(a.val + b.val);
		}

		public static SecuredInt operator -(SecuredInt a, SecuredInt b)
		{
			return new SecuredInt(a.val - b.val);
		}

		public static SecuredInt operator ++(SecuredInt a)
		{
			return new SecuredInt(a.val + 1);
		}

		public static SecuredInt operator --(SecuredInt a)
		{
			return new SecuredInt(a.val - 1);
		}

		public static bool operator ==(SecuredInt a, SecuredInt b)
		{
			if ((object)a == null || (object)b == null)
			{
				return (object)a == (object)b;
			}
			return a.val == b.val;
		}

		public static bool operator !=(SecuredInt a, SecuredInt b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return this.val.ToString();
		}
	}
}
