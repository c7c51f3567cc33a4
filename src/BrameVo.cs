namespace BrameVo
{
}
