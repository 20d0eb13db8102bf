// Stand-in for XNA's video playback (Video, VideoPlayer and the content reader for Video), a
// renderer these machines do not have. It decodes nothing: the player only keeps its state and
// volume, and its texture is a blank frame of the video's size. The compiler prefers these
// classes to MonoGame's, which throw on this platform.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
	public sealed class Video
	{
		public int Width { get; internal set; }
		public int Height { get; internal set; }
		internal GraphicsDevice GraphicsDevice;
	}

	public sealed class VideoPlayer
	{
		Video video;
		Texture2D frame;

		public MediaState State { get; private set; } = MediaState.Stopped;
		public float Volume { get; set; } = 1f;

		public void Play(Video video) { this.video = video; State = MediaState.Playing; }
		public void Stop() { State = MediaState.Stopped; }

		public Texture2D GetTexture()
		{
			if (frame == null || frame.Width != video.Width || frame.Height != video.Height) {
				frame = new Texture2D(video.GraphicsDevice, video.Width, video.Height);
				Color[] black = new Color[video.Width * video.Height];
				for (int x = 0; x < black.Length; x++) black[x] = Color.Black;
				frame.SetData(black);
			}
			return frame;
		}
	}

	/// <summary>
	/// Reads video.xnb: the video's width and height.
	/// </summary>
	class VideoReader : ContentTypeReader<Video>
	{
		protected override Video Read(ContentReader input, Video existingInstance)
		{
			IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
			return new Video { Width = input.ReadInt32(), Height = input.ReadInt32(), GraphicsDevice = graphics.GraphicsDevice };
		}
	}
}
