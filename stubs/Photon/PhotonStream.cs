// Stand-in for Photon PUN: PhotonStream, a queue that OnPhotonSerializeView writes (SendNext) and then reads (ReceiveNext)
using System.Collections.Generic;

public class PhotonStream
{
	private Queue<object> data = new Queue<object>();
	public bool isWriting;

	public bool isReading
	{
		get { return !this.isWriting; }
	}

	public void SendNext(object obj)
	{
		this.data.Enqueue(obj);
	}

	public object ReceiveNext()
	{
		return this.data.Dequeue();
	}
}
