namespace ExtraClasses
{
}
