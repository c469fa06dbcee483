#!/usr/bin/env bash
# Tries each job of the site over HTTP as a browser does, on a fresh database of its own,
# and ends with the line "N passed, N failed".
cd "$(dirname "$0")/.."
t=$(mktemp -d)
sqlite3 $t/test.db < src/App_Data/meituan_exp.sql
sqlite3 $t/test.db "insert into evaluator_info values ('eva', 'pw');
  insert into user_survey_uid values (1001), (1002);
  insert into comment_exp values (1001, '好吃', 5, '2019-01-01 12:00:00'), (1002, '太咸', 2, '2019-01-02 08:30:00');"
bash start.sh $t/test.db > $t/site.log 2>&1 &
site_pid=$!
trap 'kill $site_pid; wait; rm -rf $t' EXIT
site=http://127.0.0.1:8080 passed=0 failed=0

# get PAGE, post PAGE FIELD=VALUE...: as a browser with the cookie jar $jar; post sends the
# hidden fields of the page last got back with the fields given, and follows a redirect.
get() { curl -s -L -b $t/$jar -c $t/$jar --retry 60 --retry-connrefused --retry-delay 1 -o $t/page "$site/$1"; }
post() {
  local page=$1 field args=()
  shift
  for field in __VIEWSTATE __EVENTVALIDATION; do
    args+=(--data-urlencode "$field=$(grep -o "id=\"$field\" value=\"[^\"]*\"" $t/page | cut -d'"' -f4)")
  done
  for field; do args+=(--data-urlencode "$field"); done
  curl -s -L -b $t/$jar -c $t/$jar "${args[@]}" -o $t/page "$site/$page"
}
# button ID TEXT: the name of the button TEXT in the grid row of user ID.
button() { grep "<td>$1</td>" $t/page | grep -o "name=\"[^\"]*\" value=\"$2\"" | cut -d'"' -f2; }
has() { grep -q "$@" $t/page; }
# pooled: after one more page, the site holds at most one connection to the database, as each page closes its own.
pooled() { get addition.aspx; [ $(grep -c ' 0100007F:0599 [0-9A-F:]* 01 ' /proc/net/tcp) -le 1 ]; }
result() { sqlite3 $t/test.db "select evaluator, u_id, score from user_survey_result"; }

log_in() {
  jar=wrong; get login.aspx; post login.aspx txt_username=eva txt_password=bad btn_login=登录
  has 登录信息有误 && ! grep -q $'\tname\t' $t/wrong || return 1
  post login.aspx txt_username=eva txt_password=pw btn_reset=重置
  has '<input type="text" name="txt_username"' || return 1
  jar=eva; get login.aspx; post login.aspx txt_username=eva txt_password=pw btn_login=登录
  has "alert('登录成功！');window.window.location.href='addition.aspx'" && grep -q $'\tname\teva$' $t/eva && pooled
}
list_users() {
  get addition.aspx
  for id in 1001 1002; do [ "$(button $id 修改)" ] && [ "$(button $id 展开)" ] || return 1; done
  pooled
}
# open_user PAGE TEXT: PAGE without a login gives the login page; for eva, the button TEXT of
# user 1001 opens PAGE with eva's name and 1001's comments alone.
open_user() {
  jar=none; get $1; has 'name="txt_username"' || return 1
  jar=eva; get addition.aspx; post addition.aspx "$(button 1001 $2)=$2"
  has 'id="lb_name">eva<' && has '<td>1001</td><td>好吃</td>' && ! has 太咸
}
score_user() {
  open_user score.aspx 展开 || return 1
  post score.aspx DropDownList1=4 bt_sure=确定
  has "alert('添加成功');window.location.href='addition.aspx'" && [ "$(result)" = "eva|1001|4" ] && pooled
}
change_score() {
  open_user alter.aspx 修改 || return 1
  post alter.aspx DropDownList1=2 bt_alter=修改
  has "alert('修改成功');window.location.href='addition.aspx'" && [ "$(result)" = "eva|1001|2" ] && pooled
}

for job in log_in list_users score_user change_score; do
  if $job; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $job"; fi
done
echo "$passed passed, $failed failed"
[ $failed = 0 ]
