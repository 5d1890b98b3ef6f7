solution 4.3.0 
process 10000 100 Inspection
module 1 10000 0 1 ImageSourceModule|ImageSource1|Image Source
value P 3 1 0 0 0 706172742e706e6700 ImagePath
module 2 10000 0 1 IMVSCircleFindModu|CircleFind1|Circle Find
value P 1 1 0 0 0 1e000000 EdgeThreshold
value P 7 1 0 0 0 0000000000005940 Radius
module 3 10000 0 1 IMVSBlobFindModu|BlobFind1|Blob Find
value P 1 1 0 0 0 64000000 MinArea
process 10001 200 Measurement
module 4 10001 0 1 IMVSL2LMeasureModu|L2LMeasure1|Line to Line
