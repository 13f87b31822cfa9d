/*
 * Downloads one image over HTTP without blocking. AsyDownLoad starts the request, and
 * ResponseCallback reads the body into a byte array on a Loom background task. Back on the main
 * thread, it turns the bytes into a Texture2D, shows it through the stored TextureData's
 * TexTransform, and adds it to KOFCacheTexture's local and memory caches. Each call replaces
 * mData, which is read only when a response completes, so an instance serves one download at a
 * time.
 */
using UnityEngine;
using System.Net;
using System.IO;
using System;

public class KofHttpHelper
{
	public KOFCacheTexture.TextureData mData;

	/// <summary>
	/// 异步请求
	/// </summary>
	/// <param name="url">URL.</param>
	public void AsyDownLoad(string url ,KOFCacheTexture.TextureData data)
	{
		mData = data;
		HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
		//异步请求
		request.BeginGetResponse(ResponseCallback, request);
	}

	/// <summary>
	/// 响应回调
	/// </summary>
	private void ResponseCallback(IAsyncResult ar)
	{
		Loom.RunAsync (delegate() {
			HttpWebRequest request = ar.AsyncState as HttpWebRequest;
			if (request == null)
			{
				return;
			}
			
			//请求完成
			HttpWebResponse response = request.EndGetResponse(ar) as HttpWebResponse;
			
			//是否请求成功
			if (response.StatusCode != HttpStatusCode.OK)
			{
				response.Close();
				return;
			}
			
			//获取数据流
			Stream stream = response.GetResponseStream();
			byte[] allByte = null;
			allByte = ReadToEnd(stream);
			response.Close();
		    Loom.QueueOnMainThread( ()=>{
		        
		           // The 960x540 size is only initial, since LoadImage resizes the texture to the
		           // decoded image.
		           Texture2D texture = new Texture2D(960, 540);
		           texture.LoadImage(allByte);
		        KOFHelperFunction.SetRawImage(mData.TexTransform,texture);
		        mData.Tex = texture;
		        KOFCacheTexture.Instance.CreateLocalCache(mData.IconUrl,mData);
		        KOFCacheTexture.Instance.CreateMemoryCache(mData.IconUrl,mData);
		       
		        allByte = null;
		   	});
		});
	}


	    /// <summary>
	    /// Reads the rest of the stream into an array trimmed to its exact length; a seekable
	    /// stream is read from position 0 and put back afterwards. The buffer starts at 1024 bytes.
	    /// When it fills, one extra byte is read to check for more; if there is more, the buffer
	    /// doubles and keeps that byte. Example: a 1500-byte body fills 1024 bytes, the probe grows
	    /// the buffer to 2048 holding 1025 bytes, the next read adds 475, and 1500 bytes are copied
	    /// out. An empty stream yields an empty array.
	    /// </summary>
	    private byte[] ReadToEnd(System.IO.Stream stream)
    {
            long originalPosition = 0;
            
            if(stream.CanSeek)
            {
                    originalPosition = stream.Position;
                    stream.Position = 0;
            }
            
            try
            {
                    byte[] readBuffer = new byte[1024];
                    
                    int totalBytesRead = 0;
                    int bytesRead;
                    
                    while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                    {
                            totalBytesRead += bytesRead;
                            
                            if (totalBytesRead == readBuffer.Length)
                            {
                                    int nextByte = stream.ReadByte();
                                    if (nextByte != -1)
                                    {
                                            byte[] temp = new byte[readBuffer.Length * 2];
                                            Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                                            Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                                            readBuffer = temp;
                                            totalBytesRead++;
                                    }
                            }
                    }
                    
                    byte[] buffer = readBuffer;
                    if (readBuffer.Length != totalBytesRead)
                    {
                            buffer = new byte[totalBytesRead];
                            Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                    }
                    return buffer;
            }
            finally
            {
                    if(stream.CanSeek)
                    {
                            stream.Position = originalPosition;
                    }
            }
    }
}
