// Stand-in for ParallelExtensionsExtras' BlockingCollectionExtensions (the library is not served): the one
// member the code calls, doing its real work.
using System.Collections.Generic;

namespace System.Collections.Concurrent
{
    public static class BlockingCollectionExtensions
    {
        /// <summary>
        /// A partitioner that takes items out of the collection as Parallel.ForEach asks for them, blocking
        /// while it is empty, until the collection is marked complete (unlike the default partitioner,
        /// which buffers items ahead).
        /// </summary>
        public static Partitioner<T> GetConsumingPartitioner<T>(this BlockingCollection<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            return new BlockingCollectionPartitioner<T>(collection);
        }

        private sealed class BlockingCollectionPartitioner<T> : Partitioner<T>
        {
            private readonly BlockingCollection<T> collection;

            internal BlockingCollectionPartitioner(BlockingCollection<T> collection)
            {
                this.collection = collection;
            }

            public override bool SupportsDynamicPartitions => true;

            public override IList<IEnumerator<T>> GetPartitions(int partitionCount)
            {
                if (partitionCount < 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(partitionCount));
                }

                var dynamicPartitioner = GetDynamicPartitions();
                var partitions = new IEnumerator<T>[partitionCount];
                for (int i = 0; i < partitionCount; i++)
                {
                    partitions[i] = dynamicPartitioner.GetEnumerator();
                }

                return partitions;
            }

            public override IEnumerable<T> GetDynamicPartitions()
            {
                return collection.GetConsumingEnumerable();
            }
        }
    }
}
