/*
 * Checks FileBackedMemory: pushed blocks are read back by index for any consumer, cleaning the
 * repository spares files still in use, and any read after disposal throws.
 */
using System;
using System.IO;
using Renmevik.Common;
using Xunit;

namespace Renmevik.Tests.Common
{
    public class FileBackedMemoryTests
    {
        [Fact]
        public void PushedBlocksReadBackByIndexForEachConsumer()
        {
            FileBackedMemory memory = new FileBackedMemory();
            ByteBufferPool pool = new ByteBufferPool(false);
            // Push returns consecutive indexes from 0 and stores only the given length, so the
            // trailing 9 is not kept.
            Assert.Equal(0, memory.PushMemoryBlock(new byte[] { 1, 2, 3, 9 }, 3));
            Assert.Equal(1, memory.PushMemoryBlock(new byte[] { 4, 5 }, 2));
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();

            int size;
            // Blocks can be read in any order and by different consumers. The pooled buffer may be
            // longer than the block, so only the first size bytes are compared.
            byte[] block = memory.PopMemoryBlock(1, first, pool, out size);
            Assert.Equal(new byte[] { 4, 5 }, block[..size]);
            block = memory.PopMemoryBlock(0, second, pool, out size);
            Assert.Equal(new byte[] { 1, 2, 3 }, block[..size]);

            // Cleaning the repository spares the files in use and deletes those left behind.
            string repository = Path.Combine(Path.GetTempPath(), "Renmevik.FileBackedMemory");
            string leftOver = Path.Combine(repository, "left-over.tmp");
            File.WriteAllText(leftOver, "x");
            FileBackedMemory.CleanRepository();
            Assert.False(File.Exists(leftOver));
            // Block 0 is still readable by a new consumer after the clean, so this memory's own
            // file survived.
            block = memory.PopMemoryBlock(0, Guid.NewGuid(), pool, out size);
            Assert.Equal(new byte[] { 1, 2, 3 }, block[..size]);

            memory.ReleaseConsumerToken(first);
            memory.Dispose();
            // After Dispose, any read throws ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => memory.PopMemoryBlock(0, second, pool, out size));
        }
    }
}
